namespace Agilent.SA.Application.ResourceCatalog
{
    public static partial class EnumDisplayNames
    {
        /// <summary>Shown for a setting that is off.</summary>
        public static string CommonOff { get { return "Off"; } }
    }
}
