namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Line style of the grid lines.
    /// </summary>
    public enum GridDrawType
    {
        Solid,
        Dots,
    }
}
