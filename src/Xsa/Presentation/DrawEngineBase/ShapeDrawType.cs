namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Shape drawn around the data graph.
    /// </summary>
    public enum ShapeDrawType
    {
        None,
        OpenBox,
    }
}
