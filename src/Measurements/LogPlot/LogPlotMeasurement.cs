namespace Agilent.SA.Measurements.LogPlot
{
    using System;

    /// <summary>
    /// The log plot measurement's trace layout: its points lie evenly spaced in log frequency from
    /// the start to the stop offset.
    /// </summary>
    public static class LogPlotMeasurement
    {
        /// <summary>Number of points of a log plot trace.</summary>
        public const int TracePoints = 601;

        /// <summary>
        /// The fractional trace index of an offset frequency: 0 at the start offset,
        /// <see cref="TracePoints"/> - 1 at the stop offset; frequencies outside give indexes outside.
        /// </summary>
        public static double ConvertFreqToIndex(double startOffset, double stopOffset, double frequency)
        {
            return (TracePoints - 1) * Math.Log10(frequency / startOffset) / Math.Log10(stopOffset / startOffset);
        }
    }
}
