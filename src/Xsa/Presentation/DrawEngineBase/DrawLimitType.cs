namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// How limits are drawn on the data graph.
    /// </summary>
    public enum DrawLimitType
    {
        None,
        LineLimit,
    }
}
