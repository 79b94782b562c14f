namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Texts of the soft panels.
    /// </summary>
    public static partial class SoftpanelResources
    {
        /// <summary>
        /// Texts given by methods.
        /// </summary>
        public static class Methods
        {
            /// <summary>Label in front of an LO offset readback.</summary>
            public static string OffsetReadback()
            {
                return "Offset";
            }
        }
    }
}
