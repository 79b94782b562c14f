// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteUERSNScId,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Scrambling identity of the UE-specific reference signal.
    /// </summary>
    public enum LteUERSNScId
    {
    }
}
