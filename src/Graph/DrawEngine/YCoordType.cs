namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Y coordinate mapping. Twin of Xsa.Presentation.DrawEngineBase.YCoordType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum YCoordType
    {
        Auto,
        Linear,
        MAP_COMPRESS,
    }
}
