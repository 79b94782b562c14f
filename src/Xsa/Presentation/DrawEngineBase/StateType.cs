namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Symbol of a pilot or state point.
    /// </summary>
    public enum StateType
    {
        None,
        NoDraw = None,
    }
}
