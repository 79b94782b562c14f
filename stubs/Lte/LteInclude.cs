// Stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the enum LteInclude,
// with the member names the LTE-A EVM code uses; other values are held as the numbers given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Whether a user or channel is included in the analysis.
    /// </summary>
    public enum LteInclude
    {
        /// <summary>Included.</summary>
        Include,
        /// <summary>Left out.</summary>
        NoInclude
    }
}
