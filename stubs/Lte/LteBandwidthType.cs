// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteBandwidthType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Channel bandwidth of a component carrier.
    /// </summary>
    public enum LteBandwidthType
    {
    }
}
