namespace Keysight.SA.Data
{
    /// <summary>
    /// One row of the ACP offset table, as display texts.
    /// </summary>
    public class OffsetPowerValue
    {
        /// <summary>The offset frequency with its unit.</summary>
        public string OffsetFreq { get; set; }

        /// <summary>The integration bandwidth with its unit.</summary>
        public string IntegBW { get; set; }

        /// <summary>The lower offset, relative.</summary>
        public string LowerDBc { get; set; }

        /// <summary>The lower offset, absolute.</summary>
        public string LowerDBm { get; set; }

        /// <summary>The upper offset, relative.</summary>
        public string UpperDBc { get; set; }

        /// <summary>The upper offset, absolute.</summary>
        public string UpperDBm { get; set; }

        /// <summary>The measurement filter.</summary>
        public string Filter { get; set; }
    }
}
