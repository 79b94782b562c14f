// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): an uplink user's PUCCH,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// The physical uplink control channel of an uplink user.
    /// </summary>
    public class _LtePUCCH
    {
        /// <summary>Whether the channel is analysed.</summary>
        public bool Include { get; set; }

        /// <summary>Whether the channel is present.</summary>
        public bool Active { get; set; }

        /// <summary>Slot synchronised on.</summary>
        public int SyncSlot { get; set; }

        /// <summary>Whether the sync slot is found automatically.</summary>
        public bool AutoSync { get; set; }

        /// <summary>Whether the channel's own parameters are used.</summary>
        public bool UseChannelParams { get; set; }

        /// <summary>Whether the PUCCH parameters are detected automatically.</summary>
        public bool AutoDetectPUCCHParams { get; set; }

        /// <summary>Resource blocks for formats 2/2a/2b.</summary>
        public int N_RB2 { get; set; }

        /// <summary>Cyclic shifts for format 1 in mixed resource blocks.</summary>
        public int N_CS1 { get; set; }

        /// <summary>Resource index n1.</summary>
        public int N1 { get; set; }

        /// <summary>Whether the allocations follow n1.</summary>
        public bool N1Couple { get; set; }

        /// <summary>Resource index n2.</summary>
        public int N2 { get; set; }

        /// <summary>Resource index n3.</summary>
        public int N3 { get; set; }

        /// <summary>Whether the allocations follow n3.</summary>
        public bool N3Couple { get; set; }

        /// <summary>Cyclic shift difference delta_shift.</summary>
        public int Delta_shift_PUCCH { get; set; }

        /// <summary>First resource block.</summary>
        public int RBStart { get; set; }

        /// <summary>Whether the allocations follow the first resource block.</summary>
        public bool RBStartCouple { get; set; }

        /// <summary>PUCCH format.</summary>
        public LtePucchFormatType Format { get; set; }

        /// <summary>Whether the allocations follow the format.</summary>
        public bool FormatCouple { get; set; }

        /// <summary>Cyclic shift.</summary>
        public int CyclicShift { get; set; }

        /// <summary>Whether the allocations follow the cyclic shift.</summary>
        public bool CyclicShiftCouple { get; set; }

        /// <summary>Orthogonal sequence index.</summary>
        public LteOsIndexType OS { get; set; }

        /// <summary>Whether the allocations follow the orthogonal sequence index.</summary>
        public bool OSCouple { get; set; }

        /// <summary>Power boost in dB.</summary>
        public double PowerBoost { get; set; }

        /// <summary>Whether the allocations follow the power boost.</summary>
        public bool PowerBoostCouple { get; set; }

        /// <summary>DMRS group.</summary>
        public int DmrsGroup { get; set; }

        /// <summary>Whether the allocations follow the DMRS group.</summary>
        public bool DmrsGroupCouple { get; set; }

        /// <summary>DMRS power boost in dB.</summary>
        public double DmrsPowerBoost { get; set; }

        /// <summary>Whether the allocations follow the DMRS power boost.</summary>
        public bool DmrsPowerBoostCouple { get; set; }

        /// <summary>The channel's allocations, one per slot.</summary>
        public LteAllocations Allocations { get; } = new LteAllocations(2);
    }
}
