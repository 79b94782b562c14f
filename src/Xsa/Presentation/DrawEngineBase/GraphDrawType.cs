namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Shape of the data graph.
    /// </summary>
    public enum GraphDrawType
    {
        Line,
        MinMax2Graph,
    }
}
