// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteOsIndexType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// PUCCH orthogonal sequence index.
    /// </summary>
    public enum LteOsIndexType
    {
    }
}
