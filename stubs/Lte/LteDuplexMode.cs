// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteDuplexMode,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Duplex mode of the signal; any other value is FDD.
    /// </summary>
    public enum LteDuplexMode
    {
        /// <summary>Time-division duplex.</summary>
        TDD
    }
}
