namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Short detector labels of the trace annotation.
    /// </summary>
    public static partial class EnumDisplayNames
    {
        /// <summary>Label of the RMS average detector.</summary>
        public static string DetectorAverageRmsAnnot { get { return "RMS"; } }

        /// <summary>Label of the negative peak detector.</summary>
        public static string DetectorNegPeakAnnot { get { return "NPEAK"; } }

        /// <summary>Label of the normal detector.</summary>
        public static string DetectorNormalAnnot { get { return "NORM"; } }

        /// <summary>Label of the peak detector.</summary>
        public static string DetectorPeakAnnot { get { return "PEAK"; } }

        /// <summary>Label of the sample detector.</summary>
        public static string DetectorSampleAnnot { get { return "SAMP"; } }
    }
}
