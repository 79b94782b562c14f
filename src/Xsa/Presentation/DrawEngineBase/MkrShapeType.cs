namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Symbol of the engine's own markers.
    /// </summary>
    public enum MkrShapeType
    {
        None,
        X,
    }
}
