namespace Agilent.SA.Measurements.SpuriousEmission
{
    /// <summary>
    /// What the spurious emission view shows.
    /// </summary>
    public enum ViewSelection
    {
        AllRanges,
        SingleRange,
        List,
    }
}
