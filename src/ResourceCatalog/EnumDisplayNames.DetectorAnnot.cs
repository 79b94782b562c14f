namespace Agilent.SA.Application.ResourceCatalog
{
    public static partial class EnumDisplayNames
    {
        /// <summary>Trace annotation of the normal detector.</summary>
        public static string DetectorNormalAnnot { get { return "NORM"; } }

        /// <summary>Trace annotation of the average (RMS) detector.</summary>
        public static string DetectorAverageRmsAnnot { get { return "RMS AVG"; } }

        /// <summary>Trace annotation of the peak detector.</summary>
        public static string DetectorPeakAnnot { get { return "PEAK"; } }

        /// <summary>Trace annotation of the sample detector.</summary>
        public static string DetectorSampleAnnot { get { return "SAMP"; } }

        /// <summary>Trace annotation of the negative peak detector.</summary>
        public static string DetectorNegPeakAnnot { get { return "NPEAK"; } }
    }
}
