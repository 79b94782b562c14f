namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Appearance of the colour map. Twin of Xsa.Presentation.DrawEngineBase.MapType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum MapType
    {
        MAP_COLORED,
        Sum,
    }
}
