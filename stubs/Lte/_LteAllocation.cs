// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): one allocation,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// One allocation of resource blocks over slots, with its modulation and power.
    /// </summary>
    public class _LteAllocation
    {
        /// <summary>
        /// Creates an allocation at a position of its list.
        /// </summary>
        public _LteAllocation(int index)
        {
            Index = index;
        }

        /// <summary>Position in the allocation list.</summary>
        public int Index { get; }

        /// <summary>Label.</summary>
        public string Name { get; set; }

        /// <summary>First resource block.</summary>
        public int RBStart { get; set; }

        /// <summary>Last resource block.</summary>
        public int RBEnd { get; set; }

        /// <summary>First slot.</summary>
        public int SlotStart { get; set; }

        /// <summary>Last slot.</summary>
        public int SlotEnd { get; set; }

        /// <summary>Modulation (codeword 0).</summary>
        public LteModFormatType ModType { get; set; }

        /// <summary>Power boost in dB (codeword 0).</summary>
        public double PowerBoost { get; set; }

        /// <summary>Per-antenna energy per resource element in dB.</summary>
        public double PerAntennaEPRE { get; set; }

        /// <summary>Modulation of codeword 1.</summary>
        public LteModFormatType CW1ModType { get; set; }

        /// <summary>Power boost of codeword 1 in dB.</summary>
        public double CW1PowerBoost { get; set; }

        /// <summary>Frame of a two-frame analysis.</summary>
        public LteFrameNum FrameIndex { get; set; }

        /// <summary>DMRS group.</summary>
        public int DmrsGroup { get; set; }

        /// <summary>DMRS sequence.</summary>
        public int DmrsSeq { get; set; }

        /// <summary>DMRS cyclic shift.</summary>
        public int DmrsCyclicShift { get; set; }

        /// <summary>DMRS power boost in dB.</summary>
        public double DmrsPowerBoost { get; set; }

        /// <summary>PUSCH DMRS mirroring.</summary>
        public LtePuschMirroring Mirroring { get; set; }

        /// <summary>PUCCH format.</summary>
        public LtePucchFormatType Format { get; set; }

        /// <summary>PUCCH cyclic shift.</summary>
        public int CyclicShift { get; set; }

        /// <summary>PUCCH orthogonal sequence index.</summary>
        public LteOsIndexType OS { get; set; }

        /// <summary>PUCCH resource index n1.</summary>
        public int N1 { get; set; }

        /// <summary>PUCCH resource index n3.</summary>
        public int N3 { get; set; }
    }
}
