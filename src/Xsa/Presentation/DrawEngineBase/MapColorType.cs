namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Colour source of the colour map.
    /// </summary>
    public enum MapColorType
    {
        USER_COLOR,
        AbsoluteHeight,
        UserPhosphor,
    }
}
