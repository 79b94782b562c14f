// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the demodulator's
// settings object. It holds the carrier settings and user lists it is given; it demodulates nothing.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// Settings of the LTE demodulator for one component carrier.
    /// </summary>
    public class DemodLTE
    {
        /// <summary>Link direction.</summary>
        public LteLinkType Direction { get; set; }

        /// <summary>Channel bandwidth.</summary>
        public LteBandwidthType Bandwidth { get; set; }

        /// <summary>Duplex mode.</summary>
        public LteDuplexMode DuplexMode { get; set; }

        /// <summary>Number of transmit ports: 1, 2 or 4.</summary>
        public int TxPorts { get; set; }

        /// <summary>TDD: the frame shown of a two-frame analysis.</summary>
        public LteFrameNum ShowFrameIndex { get; set; }

        /// <summary>TDD: whether two frames are analysed.</summary>
        public bool TwoFrameAnalysis { get; set; }

        /// <summary>TDD uplink/downlink configuration.</summary>
        public LteUlDlAllocationType UlDlAllocation { get; set; }

        /// <summary>TDD special subframe configuration.</summary>
        public LteDwGPUpConfigType DwGPUpConfig { get; set; }

        /// <summary>TDD cyclic prefix length mode.</summary>
        public LteCpLengthMode CpLengthMode { get; set; }

        /// <summary>Whether resource blocks are detected automatically.</summary>
        public bool RbAutoDetect { get; set; }

        /// <summary>How downlink resource blocks are detected.</summary>
        public LteRbAutoDetectMode RbAutoDetectMode { get; set; }

        /// <summary>Downlink: whether power levels are detected automatically.</summary>
        public bool AutoDetectPowerLevels { get; set; }

        /// <summary>Uplink: whether power levels are detected automatically.</summary>
        public bool AutoDetectULPowerLevels { get; set; }

        /// <summary>Downlink: whether the per-antenna EPRE is used.</summary>
        public bool UsePerAntennaEPRE { get; set; }

        /// <summary>Downlink users set by hand.</summary>
        public LteDownlinkUsers ManualDownlinkUsers { get; } = new LteDownlinkUsers();

        /// <summary>Downlink users for detection by power.</summary>
        public LteDownlinkUsers PowerBasedAutoDownlinkUsers { get; } = new LteDownlinkUsers();

        /// <summary>Downlink users for detection by decoding.</summary>
        public LteDownlinkUsers DecodeBasedAutoDownlinkUsers { get; } = new LteDownlinkUsers();

        /// <summary>Uplink users set by hand.</summary>
        public LteUplinkUsers ManualUplinkUsers { get; } = new LteUplinkUsers();

        /// <summary>Uplink users for automatic detection.</summary>
        public LteUplinkUsers AutoUplinkUsers { get; } = new LteUplinkUsers();
    }
}
