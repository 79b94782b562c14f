// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteRbAutoDetectMode,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// How downlink resource blocks are detected; any other value is by power.
    /// </summary>
    public enum LteRbAutoDetectMode
    {
        /// <summary>By decoding the control channel.</summary>
        Decode
    }
}
