// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): an uplink user's SRS,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// The sounding reference signal of an uplink user.
    /// </summary>
    public class _LteSRS
    {
        /// <summary>Whether the signal is analysed.</summary>
        public bool Include { get; set; }

        /// <summary>Whether the signal is present.</summary>
        public bool Active { get; set; }

        /// <summary>Slot synchronised on.</summary>
        public int SyncSlot { get; set; }

        /// <summary>Whether the sync slot is found automatically.</summary>
        public bool AutoSync { get; set; }

        /// <summary>Cyclic shift.</summary>
        public int CyclicShift { get; set; }

        /// <summary>Bandwidth configuration.</summary>
        public int BWConfig { get; set; }

        /// <summary>Bandwidth.</summary>
        public int BW { get; set; }

        /// <summary>Subcarrier offset.</summary>
        public int SubCarrierOffset { get; set; }

        /// <summary>Hopping bandwidth.</summary>
        public int HoppingBW { get; set; }

        /// <summary>Frequency domain position.</summary>
        public int NRrc { get; set; }

        /// <summary>Subframe configuration.</summary>
        public int SubframeConfig { get; set; }

        /// <summary>Power boost in dB.</summary>
        public double PowerBoost { get; set; }

        /// <summary>Configuration index.</summary>
        public int ConfigIndex { get; set; }

        /// <summary>Whether the maximum UpPTS bandwidth is used.</summary>
        public LteSRSMaxUpPTSEnable MaxUpPTS { get; set; }

        /// <summary>PRACH count N_RA in the UpPTS of special subframe 1.</summary>
        public int NraS1 { get; set; }

        /// <summary>PRACH count N_RA in the UpPTS of special subframe 6.</summary>
        public int NraS6 { get; set; }
    }
}
