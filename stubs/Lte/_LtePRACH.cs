// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): an uplink user's PRACH,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// The physical random access channel of an uplink user.
    /// </summary>
    public class _LtePRACH
    {
        /// <summary>Whether the channel is analysed.</summary>
        public bool Include { get; set; }

        /// <summary>Whether the channel is present.</summary>
        public bool Active { get; set; }

        /// <summary>First resource block.</summary>
        public int NRaPrb { get; set; }

        /// <summary>Configuration index.</summary>
        public int ConfigIndex { get; set; }

        /// <summary>Logical root sequence index.</summary>
        public int LRSIndex { get; set; }

        /// <summary>Cyclic shift set.</summary>
        public LtePrachCyclicShiftSetType CyclicShiftSet { get; set; }

        /// <summary>Cyclic shift configuration.</summary>
        public int NCsConfig { get; set; }

        /// <summary>Preamble identity.</summary>
        public int PreambleID { get; set; }

        /// <summary>Power boost in dB.</summary>
        public double PowerBoost { get; set; }

        /// <summary>Resource synchronised on.</summary>
        public int SyncResource { get; set; }
    }
}
