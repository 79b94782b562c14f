// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteModFormatType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Modulation format.
    /// </summary>
    public enum LteModFormatType
    {
    }
}
