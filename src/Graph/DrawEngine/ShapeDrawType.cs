namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Shape drawn around the data graph. Twin of Xsa.Presentation.DrawEngineBase.ShapeDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum ShapeDrawType
    {
        None,
        OpenBox,
    }
}
