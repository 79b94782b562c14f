namespace Agilent.SA.Graph
{
    /// <summary>
    /// Line style of a trace slot: solid, or dashed for margin lines.
    /// </summary>
    public enum LineType
    {
        Normal,
        Margin,
    }
}
