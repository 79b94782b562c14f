// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteUERSTxPortNo,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Antenna port of the UE-specific reference signal.
    /// </summary>
    public enum LteUERSTxPortNo
    {
    }
}
