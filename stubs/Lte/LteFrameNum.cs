// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteFrameNum,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Which frame of a two-frame analysis is meant.
    /// </summary>
    public enum LteFrameNum
    {
    }
}
