namespace Agilent.SA.Types
{
    /// <summary>
    /// Side of the graph a panel is placed on.
    /// </summary>
    public enum LeftRight
    {
        Left,
        Right,
    }
}
