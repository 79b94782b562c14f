namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// How limits are drawn on the data graph. Twin of Xsa.Presentation.DrawEngineBase.DrawLimitType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum DrawLimitType
    {
        None,
        LineLimit,
    }
}
