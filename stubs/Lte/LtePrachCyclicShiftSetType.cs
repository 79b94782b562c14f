// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LtePrachCyclicShiftSetType,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// PRACH cyclic shift set.
    /// </summary>
    public enum LtePrachCyclicShiftSetType
    {
    }
}
