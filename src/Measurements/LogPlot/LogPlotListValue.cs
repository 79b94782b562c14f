namespace Agilent.SA.Measurements.LogPlot
{
    using Keysight.SA.Data;

    /// <summary>
    /// A log plot trace: its values and the offset frequencies of its first and last point.
    /// </summary>
    public class LogPlotListValue : SAListValue<double>
    {
        /// <summary>Holds a copy of the values and the offset range they cover.</summary>
        public LogPlotListValue(double[] values, double startOffset, double stopOffset)
            : base(values)
        {
            StartOffset = startOffset;
            StopOffset = stopOffset;
        }

        /// <summary>Offset frequency of the first point, in Hz.</summary>
        public double StartOffset { get; }

        /// <summary>Offset frequency of the last point, in Hz.</summary>
        public double StopOffset { get; }
    }
}
