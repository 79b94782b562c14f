// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): an uplink user's PUSCH,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// The physical uplink shared channel of an uplink user.
    /// </summary>
    public class _LtePUSCH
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

        /// <summary>DMRS parameter n(1)_DMRS.</summary>
        public int n_dmrs1 { get; set; }

        /// <summary>DMRS parameter n(2)_DMRS.</summary>
        public int n_dmrs2 { get; set; }

        /// <summary>Sequence shift pattern offset.</summary>
        public int DeltaSS { get; set; }

        /// <summary>First resource block.</summary>
        public int RBStart { get; set; }

        /// <summary>Whether the allocations follow the first resource block.</summary>
        public bool RBStartCouple { get; set; }

        /// <summary>Last resource block.</summary>
        public int RBEnd { get; set; }

        /// <summary>Whether the allocations follow the last resource block.</summary>
        public bool RBEndCouple { get; set; }

        /// <summary>Modulation.</summary>
        public LteModFormatType ModType { get; set; }

        /// <summary>Whether the allocations follow the modulation.</summary>
        public bool ModTypeCouple { get; set; }

        /// <summary>Power boost in dB.</summary>
        public double PowerBoost { get; set; }

        /// <summary>Whether the allocations follow the power boost.</summary>
        public bool PowerBoostCouple { get; set; }

        /// <summary>DMRS group.</summary>
        public int DmrsGroup { get; set; }

        /// <summary>Whether the allocations follow the DMRS group.</summary>
        public bool DmrsGroupCouple { get; set; }

        /// <summary>DMRS sequence.</summary>
        public int DmrsSeq { get; set; }

        /// <summary>Whether the allocations follow the DMRS sequence.</summary>
        public bool DmrsSeqCouple { get; set; }

        /// <summary>DMRS cyclic shift.</summary>
        public int DmrsCyclicShift { get; set; }

        /// <summary>Whether the allocations follow the DMRS cyclic shift.</summary>
        public bool DmrsCyclicShiftCouple { get; set; }

        /// <summary>DMRS power boost in dB.</summary>
        public double DmrsPowerBoost { get; set; }

        /// <summary>Whether the allocations follow the DMRS power boost.</summary>
        public bool DmrsPowerBoostCouple { get; set; }

        /// <summary>DMRS mirroring.</summary>
        public LtePuschMirroring Mirroring { get; set; }

        /// <summary>Whether the allocations follow the mirroring.</summary>
        public bool MirroringCouple { get; set; }

        /// <summary>Frequency hopping.</summary>
        public LteFreqHoppingType FreqHopping { get; set; }

        /// <summary>Frequency hopping offset.</summary>
        public int FreqHoppingOffset { get; set; }

        /// <summary>Number of sub-bands.</summary>
        public int n_sb { get; set; }

        /// <summary>Whether the cyclic shift field of the DCI is used.</summary>
        public bool UseCSFromDCI { get; set; }

        /// <summary>Cyclic shift field of the DCI.</summary>
        public int CSFieldFromDCI { get; set; }

        /// <summary>Layer index.</summary>
        public int LayerIdx { get; set; }

        /// <summary>Orthogonal cover code.</summary>
        public LteOCC OCC { get; set; }

        /// <summary>The channel's allocations.</summary>
        public LteAllocations Allocations { get; } = new LteAllocations(1);
    }
}
