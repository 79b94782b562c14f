namespace Agilent.SA.Measurements.Rtsa
{
    /// <summary>
    /// Settings shared by the real-time spectrum analyzer views.
    /// </summary>
    public static class RtsaCommon
    {
        /// <summary>Number of power-versus-time traces: one for each user trace.</summary>
        private const int NumPvtTraces = 6;

        /// <summary>
        /// Trace slot of the first power-versus-time trace.
        /// </summary>
        public static int GetPvtStartIndex()
        {
            return 0;
        }

        /// <summary>
        /// Trace slot of the last power-versus-time trace (inclusive).
        /// </summary>
        public static int GetPvtEndIndex()
        {
            return GetPvtStartIndex() + NumPvtTraces - 1;
        }
    }
}
