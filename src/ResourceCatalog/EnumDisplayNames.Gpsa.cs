namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Texts of the swept display: sweep annotation names and the trace detector labels, found
    /// by the names DisplayUtils builds ("GpsaAnnot" and the detector, math or average type).
    /// </summary>
    public static partial class EnumDisplayNames
    {
        /// <summary>Name of the sweep time annotation.</summary>
        public static string GpsaSweep { get { return "Sweep"; } }

        /// <summary>Name of the sweep time annotation in gate view.</summary>
        public static string GpsaGateViewSweep { get { return "Gate View Sweep"; } }

        /// <summary>Short name of the sweep time annotation.</summary>
        public static string GpsaSwp { get { return "Swp"; } }

        /// <summary>Name of the FFT sweep type.</summary>
        public static string GpsaFFT { get { return "FFT"; } }

        /// <summary>Label of a trace with the normal detector.</summary>
        public static string GpsaAnnotNormal { get { return "Normal"; } }

        /// <summary>Label of a trace with the peak detector.</summary>
        public static string GpsaAnnotPosPeak { get { return "Peak"; } }

        /// <summary>Label of a trace with the negative peak detector.</summary>
        public static string GpsaAnnotNegPeak { get { return "Negative Peak"; } }

        /// <summary>Label of a trace with the sample detector.</summary>
        public static string GpsaAnnotSample { get { return "Sample"; } }

        /// <summary>Label of a trace with the RMS average detector.</summary>
        public static string GpsaAnnotRMSAvg { get { return "RMS Average"; } }

        /// <summary>Label of a trace with the quasi-peak detector.</summary>
        public static string GpsaAnnotEMIPosPeak { get { return "Quasi Peak"; } }

        /// <summary>Label of a trace with the EMI average detector.</summary>
        public static string GpsaAnnotEMINegPeak { get { return "EMI Average"; } }

        /// <summary>Label of a trace with the average detector on log power.</summary>
        public static string GpsaAnnotLogAverage { get { return "Log-Pwr Average"; } }

        /// <summary>Label of a trace with the average detector on power.</summary>
        public static string GpsaAnnotPowAverage { get { return "Power Average"; } }

        /// <summary>Label of a trace with the average detector on voltage.</summary>
        public static string GpsaAnnotVoltAverage { get { return "Voltage Average"; } }
    }
}
