namespace Agilent.SA.Measurements.SpuriousEmission
{
    /// <summary>
    /// Detector of trace 1 in a range.
    /// </summary>
    public enum Detector1Selection
    {
        Normal,
        Average,
        Peak,
        Sample,
        NegativePeak,
    }
}
