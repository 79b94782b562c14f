namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Texts of the swept display's sweep annotation.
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
    }
}
