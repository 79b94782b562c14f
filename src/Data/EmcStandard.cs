namespace Keysight.SA.Data
{
    /// <summary>
    /// EMC standard whose filter bandwidths the RBW follows.
    /// </summary>
    public enum EmcStandard
    {
        None,
        CisprNoTran,
        MilStd,
    }
}
