namespace Agilent.SA.Types
{
    /// <summary>
    /// Unit of a power spectral density readout.
    /// </summary>
    public enum PowerSpectralDensityUnit
    {
        DBmPerHz,
        DBmPerMHz,
    }
}
