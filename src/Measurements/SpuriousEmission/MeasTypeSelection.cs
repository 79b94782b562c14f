namespace Agilent.SA.Measurements.SpuriousEmission
{
    /// <summary>
    /// How the spurious emission measurement sweeps its ranges.
    /// </summary>
    public enum MeasTypeSelection
    {
        Examine,
        ListSweep,
    }
}
