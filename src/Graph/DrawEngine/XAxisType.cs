namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Style of the X axis. Twin of Xsa.Presentation.DrawEngineBase.XAxisType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum XAxisType
    {
        InBottom,
        Linear = InBottom,
        STYLE_RF_LINLOG,
        Word,
    }
}
