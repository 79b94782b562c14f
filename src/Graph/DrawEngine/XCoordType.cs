namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// X coordinate mapping. Twin of Xsa.Presentation.DrawEngineBase.XCoordType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum XCoordType
    {
        Auto,
        Linear,
    }
}
