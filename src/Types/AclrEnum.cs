namespace Agilent.SA.Types
{
    /// <summary>
    /// Choices of the ACP measurement.
    /// </summary>
    public static class AclrEnum
    {
        /// <summary>
        /// How the ACP powers are measured; the FFT methods and the intermediate one draw traces.
        /// </summary>
        public enum MeasurementMethod
        {
            FftBinned,
            FftExact,
            Intermediate,
        }
    }
}
