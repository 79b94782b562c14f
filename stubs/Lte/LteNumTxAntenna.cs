// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteNumTxAntenna,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Number of transmit antennas of a carrier.
    /// </summary>
    public enum LteNumTxAntenna
    {
        /// <summary>One antenna.</summary>
        One,
        /// <summary>Two antennas.</summary>
        Two,
        /// <summary>Four antennas.</summary>
        Four
    }
}
