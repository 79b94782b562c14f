namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Shape of the data graph. Twin of Xsa.Presentation.DrawEngineBase.GraphDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum GraphDrawType
    {
        Line,
        MinMax2Graph,
    }
}
