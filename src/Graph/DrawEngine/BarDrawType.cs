namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Bar style of the data graph. Twin of Xsa.Presentation.DrawEngineBase.BarDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum BarDrawType
    {
        None,
        DotBars,
    }
}
