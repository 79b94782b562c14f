namespace Agilent.SA.MAC
{
    /// <summary>
    /// Choices of the W-CDMA demodulator.
    /// </summary>
    public static class WcdmaDemodCommon
    {
        /// <summary>
        /// Modulation of an uplink (HPSK) code channel: what each of the I and Q branches carries.
        /// </summary>
        public enum DemodModSchemeType
        {
            Hpsk4Pam,
            Hpsk16Qam,
            Hpsk64Qam,
            Hpsk4PamQbpsk,
            Hpsk4PamIBpskQ,
        }
    }
}
