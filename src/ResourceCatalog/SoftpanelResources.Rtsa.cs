namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Texts of the real-time spectrum analyzer's power-versus-time view.
    /// </summary>
    public static partial class SoftpanelResources
    {
        /// <summary>Name of the acquisition bandwidth, shown in the resolution bandwidth slot.</summary>
        public static string AcqBW { get { return "Acq BW"; } }

        /// <summary>Name of the time scale per division.</summary>
        public static string ScalePerDiv { get { return "Scale/Div"; } }

        /// <summary>Name of the acquisition time, shown in the sweep time slot.</summary>
        public static string AcqTime { get { return "Acq Time"; } }
    }
}
