namespace Keysight.SA.Data
{
    /// <summary>
    /// Keys of the measurement state.
    /// </summary>
    public static partial class NameStrings
    {
        /// <summary>Key of the log plot's start offset frequency.</summary>
        public const string StartOffset = "StartOffset";

        /// <summary>Key of the log plot's stop offset frequency.</summary>
        public const string StopOffset = "StopOffset";
    }
}
