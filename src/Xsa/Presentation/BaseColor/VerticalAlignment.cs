namespace Xsa.Presentation.BaseColor
{
    /// <summary>
    /// Vertical placement of a text in its box.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }
}
