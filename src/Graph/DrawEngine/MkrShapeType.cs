namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Symbol of the engine's own markers. Twin of Xsa.Presentation.DrawEngineBase.MkrShapeType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum MkrShapeType
    {
        None,
        X,
    }
}
