namespace Keysight.SA.Data
{
    /// <summary>
    /// Keys of the measurement state.
    /// </summary>
    public static partial class NameStrings
    {
        /// <summary>Per-trace flags: the trace has new data to draw.</summary>
        public const string TraceUpdateArray = "TraceUpdateArray";

        /// <summary>Per-trace flags: the trace is shown.</summary>
        public const string TraceVisibleArray = "TraceVisibleArray";

        /// <summary>Per-trace detector choices.</summary>
        public const string DetectorArray = "DetectorArray";
    }
}
