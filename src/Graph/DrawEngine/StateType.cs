namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Symbol of a pilot or state point. Twin of Xsa.Presentation.DrawEngineBase.StateType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum StateType
    {
        None,
        NoDraw = None,
    }
}
