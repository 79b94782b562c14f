namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Symbol drawn on each data point.
    /// </summary>
    public enum PointDrawType
    {
        None,
        Dots,
    }
}
