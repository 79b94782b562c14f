namespace Agilent.SA.Types
{
    /// <summary>
    /// Kind of frequency-mask trigger mask: on the spectrum or on the density view.
    /// </summary>
    public enum FmtMaskType
    {
        Spectral,
        Density,
    }
}
