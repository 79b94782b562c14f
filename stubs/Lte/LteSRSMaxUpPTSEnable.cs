// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteSRSMaxUpPTSEnable,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Whether SRS uses the maximum UpPTS bandwidth.
    /// </summary>
    public enum LteSRSMaxUpPTSEnable
    {
        /// <summary>Not used.</summary>
        Disable,
        /// <summary>Used.</summary>
        Enable
    }
}
