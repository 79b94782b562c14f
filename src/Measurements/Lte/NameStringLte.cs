namespace Agilent.SA.Measurements.Lte
{
    /// <summary>
    /// Keys of the LTE demodulation state.
    /// </summary>
    public static class NameStringLte
    {
        /// <summary>
        /// Key of a per-user parameter array: "DemodLTE_", then "Auto_" for the auto-detected
        /// users, "DL" or "UL", "_U", the name (such as "_Include") and "_Array". The manual
        /// downlink include array is GetArrayKey("_Include", true, false) = "DemodLTE_DL_U_Include_Array".
        /// </summary>
        public static string GetArrayKey(string name, bool isDownlink, bool isAuto)
        {
            return "DemodLTE_" + (isAuto ? "Auto_" : "") + (isDownlink ? "DL" : "UL") + "_U" + name + "_Array";
        }
    }
}
