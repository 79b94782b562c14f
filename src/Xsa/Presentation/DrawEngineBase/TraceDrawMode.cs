namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// How a trace draws its points: a solid line, a dotted line, or the scan modes of the map views.
    /// </summary>
    public enum TraceDrawMode
    {
        Normal,
        Dotted,
        ERASE_AINT_DRAW,
        Magnitude,
    }
}
