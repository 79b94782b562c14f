namespace Agilent.SA.Measurements.SpuriousEmission
{
    /// <summary>
    /// Detector of trace 2 in a range; trace 2 may be off.
    /// </summary>
    public enum Detector2Selection
    {
        Off,
        Normal,
        Average,
        Peak,
        Sample,
        NegativePeak,
    }
}
