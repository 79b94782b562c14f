// Small working replacement for the outside library Keysight.Ccl.Api.UnitConversions: the
// power/voltage conversion the display code calls.
namespace Keysight.Ccl.Api.UnitConversions
{
    using System;

    /// <summary>
    /// Conversions between a power in dBm and an RMS voltage across an impedance.
    /// </summary>
    public static class ConvertAmplitudeAndPower
    {
        /// <summary>
        /// Vrms = √(R·10^((dBm−30)/10)).
        /// </summary>
        public static double DbmToVrms(double dBm, double ohms)
        {
            return Math.Sqrt(ohms * Math.Pow(10.0, (dBm - 30.0) / 10.0));
        }

        /// <summary>
        /// dBm = 10·log10(Vrms²/R) + 30.
        /// </summary>
        public static double VrmsToDbm(double vrms, double ohms)
        {
            return 10.0 * Math.Log10(vrms * vrms / ohms) + 30.0;
        }
    }
}
