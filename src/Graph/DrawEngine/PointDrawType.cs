namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Symbol drawn on each data point. Twin of Xsa.Presentation.DrawEngineBase.PointDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum PointDrawType
    {
        None,
        Dots,
    }
}
