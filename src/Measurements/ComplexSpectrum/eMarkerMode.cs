namespace Agilent.SA.Measurements.ComplexSpectrum
{
    /// <summary>
    /// Mode of a marker; a fixed marker keeps its X value.
    /// </summary>
    public enum eMarkerMode
    {
        Off,
        NormalMode,
        DeltaMode,
        FixedMode,
    }
}
