namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Bar style of the data graph.
    /// </summary>
    public enum BarDrawType
    {
        None,
        DotBars,
    }
}
