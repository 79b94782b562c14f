namespace Agilent.SA.Types
{
    /// <summary>
    /// Colour scheme of the real-time density picture, chosen by the user.
    /// </summary>
    public enum RtsaColorPalette
    {
        Cool,
        Hot,
        Gray,
        Radar,
        Fire,
        Frost,
    }
}
