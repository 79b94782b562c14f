namespace Agilent.SA.Measurements.ComplexSpectrum
{
    /// <summary>
    /// Band function of a marker.
    /// </summary>
    public enum eBandFunctionType
    {
        Off,
        BandPower,
        BandDensity,
    }
}
