namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Style of the Y axis. Twin of Xsa.Presentation.DrawEngineBase.YAxisType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum YAxisType
    {
        InLeft,
        Linear = InLeft,
        STYLE_SA_LIN,
    }
}
