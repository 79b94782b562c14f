namespace Agilent.SA.Measurements.Acpr
{
    /// <summary>
    /// Keys of the ACP measurement state.
    /// </summary>
    public static class AcprNameStrings
    {
        /// <summary>Per-trace flags: the trace has new data to draw.</summary>
        public const string TraceUpdateArray = "AcpTraceUpdateArray";

        /// <summary>Per-trace flags: the trace is shown.</summary>
        public const string TraceVisibleArray = "AcpTraceVisibleArray";
    }
}
