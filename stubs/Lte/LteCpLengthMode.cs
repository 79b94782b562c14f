// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteCpLengthMode,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Cyclic prefix length mode.
    /// </summary>
    public enum LteCpLengthMode
    {
    }
}
