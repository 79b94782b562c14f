namespace Agilent.SA.Types
{
    /// <summary>
    /// Where the X reference value of a time axis sits on the graticule ("PvtXRefPosition"): its
    /// values are the codes of <c>XAxisTimeDomain</c> (XREFPOS_LEFT, XREFPOS_CENTER, XREFPOS_RIGHT).
    /// </summary>
    public enum XAxisRefPosition
    {
        Left,
        Center,
        Right,
    }
}
