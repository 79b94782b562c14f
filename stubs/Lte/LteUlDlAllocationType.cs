// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteUlDlAllocationType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// TDD uplink/downlink subframe configuration.
    /// </summary>
    public enum LteUlDlAllocationType
    {
    }
}
