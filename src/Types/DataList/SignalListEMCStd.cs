namespace Agilent.SA.Types.DataList
{
    /// <summary>
    /// The EMC standard a signal's RBW was taken under.
    /// </summary>
    public enum SignalListEMCStd
    {
        None,
        Cispr,
        Mil,
    }
}
