// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): a downlink user,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// A downlink user: its codewords, precoding, UE-specific reference signal and allocations.
    /// </summary>
    public class _LteDownlinkUser
    {
        /// <summary>Label.</summary>
        public string Name { get; set; }

        /// <summary>Whether the user is analysed.</summary>
        public bool Include { get; set; }

        /// <summary>Radio network temporary identifier.</summary>
        public int RNTI { get; set; }

        /// <summary>Whether the UE-specific reference signal is present.</summary>
        public bool UERSActive { get; set; }

        /// <summary>Whether the UE-specific reference signal is analysed.</summary>
        public bool UERSInclude { get; set; }

        /// <summary>Power boost of the UE-specific reference signal in dB.</summary>
        public double UERSPowerBoost { get; set; }

        /// <summary>Antenna port of the UE-specific reference signal.</summary>
        public LteUERSTxPortNo UERSTxPortNo { get; set; }

        /// <summary>Scrambling identity of the UE-specific reference signal.</summary>
        public LteUERSNScId UERSNScId { get; set; }

        /// <summary>Precoding.</summary>
        public LtePrecodingType Precoding { get; set; }

        /// <summary>Number of layers.</summary>
        public int NumOfLayers { get; set; }

        /// <summary>Number of codewords.</summary>
        public int NumOfCodeWords { get; set; }

        /// <summary>Cyclic delay diversity.</summary>
        public LteCDDType CDD { get; set; }

        /// <summary>Codebook index.</summary>
        public int CodeBookIdx { get; set; }

        /// <summary>Modulation of codeword 0.</summary>
        public LteModFormatType ModType { get; set; }

        /// <summary>Whether the allocations follow the user's modulation.</summary>
        public bool ModTypeCouple { get; set; }

        /// <summary>Power boost of codeword 0 in dB.</summary>
        public double PowerBoost { get; set; }

        /// <summary>Whether the allocations follow the user's power boost.</summary>
        public bool PowerBoostCouple { get; set; }

        /// <summary>Per-antenna energy per resource element in dB.</summary>
        public double PerAntennaEPRE { get; set; }

        /// <summary>Whether the allocations follow the user's per-antenna EPRE.</summary>
        public bool PerAntennaEPRECouple { get; set; }

        /// <summary>Modulation of codeword 1.</summary>
        public LteModFormatType CW1ModType { get; set; }

        /// <summary>Whether the allocations follow the user's codeword 1 modulation.</summary>
        public bool CW1ModTypeCouple { get; set; }

        /// <summary>Power boost of codeword 1 in dB.</summary>
        public double CW1PowerBoost { get; set; }

        /// <summary>Whether the allocations follow the user's codeword 1 power boost.</summary>
        public bool CW1PowerBoostCouple { get; set; }

        /// <summary>Whether codeword 0 is on.</summary>
        public bool CW0Enable { get; set; }

        /// <summary>Whether codeword 1 is on.</summary>
        public bool CW1Enable { get; set; }

        /// <summary>Frame of a two-frame analysis.</summary>
        public LteFrameNum FrameIndex { get; set; }

        /// <summary>Whether the allocations follow the user's frame.</summary>
        public bool FrameIndexCouple { get; set; }

        /// <summary>The user's allocations.</summary>
        public LteAllocations Allocations { get; } = new LteAllocations(1);
    }
}
