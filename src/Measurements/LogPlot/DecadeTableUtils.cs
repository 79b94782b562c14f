using System;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;


namespace Agilent.SA.Measurements.LogPlot
{
    /// <summary>
    /// Calculates how many rows of table/decades 
    /// are necessary to cover the entire log distance specified.
    /// </summary>
    public static class DecadeTableUtils
    {
        //Calculate the number of rows of table/decades are required to display to completely cover the range specified by the freq settings
        public static int GetRowCount(IDataDictionary data)
        {
            var startFreq = data.SafeGet<IFrequencyParameter>(NameStrings.StartOffset);
            var stopFreq = data.SafeGet<IFrequencyParameter>(NameStrings.StopOffset);

            double decadeDistance = Math.Log10(stopFreq.Value) - Math.Log10(startFreq.Value);
            // Ceiling covers a partial final decade, and +1 adds the row for the start frequency
            // itself. Example: start 100 Hz, stop 1 MHz gives 4 decades and 5 rows; stop 1.5 MHz
            // gives 4.18, so 6 rows.
            int rowCount = (int)(Math.Ceiling(decadeDistance) + 1);

            return rowCount;
        }

        //Used to get the trace data at the given frequency
        public static string GetTraceValue(double decadeValue, LogPlotListValue trace)
        {
            if (trace.Length > 0)
            {
                //rounding allows us to be more accurate in find the correct displayPoint
                int displayPoint = (int)Math.Round(LogPlotMeasurement.ConvertFreqToIndex(trace.StartOffset, trace.StopOffset, decadeValue));

                // A frequency outside the trace's offset range maps to an index outside the trace
                // and also shows "---".
                if (displayPoint >= 0 && displayPoint < trace.Length)
                {
                    var val = trace[displayPoint];
                    // double.MinValue marks a point with no trace value, so it falls through to
                    // "---".
                    if (val != double.MinValue)
                    {
                        return val.ToString("0.00") + " dBc/Hz";
                    }
                }

            }
            return "---";
        }

        //Calculate the log distance based on the row index
        public static double GetDecadeValue(int i, IDataDictionary data)
        {
            var startFreq = data.SafeGet<IFrequencyParameter>(NameStrings.StartOffset);
            var stopFreq = data.SafeGet<IFrequencyParameter>(NameStrings.StopOffset);

            double decadeValue = startFreq.Value * Math.Pow(10, i);

            // The last row is capped at the stop offset, so a partial final decade shows the stop
            // frequency instead of overshooting it.
            if (decadeValue > stopFreq.Value)
            {
                decadeValue = stopFreq.Value;
            }

            return decadeValue;
        }
    }
}
