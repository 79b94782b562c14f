// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteOCC,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Orthogonal cover code of the PUSCH DMRS.
    /// </summary>
    public enum LteOCC
    {
    }
}
