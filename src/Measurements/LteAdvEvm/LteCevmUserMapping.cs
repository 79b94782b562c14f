namespace Agilent.SA.Measurements.LteAdvEvm
{
    /// <summary>
    /// The mapping of the demodulator's users to the users of the LTE-A EVM results; handed to
    /// UIHelper.PopulateRbAllocData with the state, which fills the demodulator without it.
    /// </summary>
    public class LteCevmUserMapping
    {
    }
}
