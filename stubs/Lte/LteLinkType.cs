// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteLinkType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Link direction of the analysed signal; any other value is the uplink.
    /// </summary>
    public enum LteLinkType
    {
        /// <summary>Base station to terminal.</summary>
        Downlink
    }
}
