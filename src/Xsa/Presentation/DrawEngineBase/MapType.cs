namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Appearance of the colour map.
    /// </summary>
    public enum MapType
    {
        MAP_COLORED,
        Sum,
    }
}
