namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Line style of the grid lines. Twin of Xsa.Presentation.DrawEngineBase.GridDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum GridDrawType
    {
        Solid,
        Dots,
    }
}
