namespace Keysight.SA.Data
{
    /// <summary>
    /// How the RBW filter's bandwidth is defined: -3 dB (normal), noise bandwidth, or the -6 dB
    /// bandwidths of the CISPR and MIL standards.
    /// </summary>
    public enum RbwFilterBw
    {
        Normal,
        Nb,
        Cispr,
        MilitaryStd,
    }
}
