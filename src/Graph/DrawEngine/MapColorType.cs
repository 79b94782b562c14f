namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Colour source of the colour map. Twin of Xsa.Presentation.DrawEngineBase.MapColorType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum MapColorType
    {
        USER_COLOR,
        AbsoluteHeight,
        UserPhosphor,
    }
}
