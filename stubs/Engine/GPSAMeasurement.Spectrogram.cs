// Stand-in for the swept measurement of the application (continued): the state the spectrogram
// and powergram views read, at instrument-like defaults.
namespace Agilent.SA.GPSA
{
    using Agilent.SA.Types;
    using Keysight.SA.Data;

    public partial class GPSAMeasurement
    {
        /// <summary>Number of traces the history keeps by default.</summary>
        private const int DefaultStorageDepth = 1000;

        /// <summary>
        /// Adds the spectrogram state: the gram type, the trace history (depth, width, trace
        /// markers and their times, the visible edges), run/pause state, hue settings and the
        /// zoom limits of each gram type. Keys another view already added are kept.
        /// </summary>
        private static void AddSpectrogramState(DataDictionary d)
        {
            const int traces = GpsaEngine.NumTraces;
            const int grams = 4;

            AddIfMissing(d, new EnumParameter { Key = "GramType", Value = StoredGramType.Spectrogram });
            AddIfMissing(d, new IntParameter { Key = "TraceStorageDepth", Value = DefaultStorageDepth, MinValue = 1 });
            AddIfMissing(d, new IntParameter { Key = "MaxStorageWidth", Value = 1001, MinValue = 1 });
            AddIfMissing(d, new IntParameter { Key = "LimitTraceStorageUpdate" });
            var traceMarkers = new IntParameterArray("TraceMarkers", traces);
            for (int i = 0; i < traces; i++)
            {
                traceMarkers[i].MinValue = 0;
                traceMarkers[i].MaxValue = DefaultStorageDepth;
            }
            AddIfMissing(d, traceMarkers);
            var markerTimes = new TimeParameterArray("TraceMarkerTimeQueries", traces);
            for (int i = 0; i < traces; i++)
            {
                markerTimes[i].Value = double.NaN;
                markerTimes[i].FormatString = "{0:F4} s";
            }
            AddIfMissing(d, markerTimes);
            AddIfMissing(d, new DoubleParameterArray("DisplayTraceMin", traces));
            AddIfMissing(d, new DoubleParameterArray("DisplayTraceMax", traces));

            AddIfMissing(d, new BooleanParameter { Key = "Continuous Mode", Value = true });
            AddIfMissing(d, new IntParameter { Key = "Average Counter" });
            AddIfMissing(d, new IntParameter { Key = "Average Number", Value = 100, MinValue = 1 });
            AddIfMissing(d, new BooleanParameter { Key = "m_isPausing" });
            AddIfMissing(d, new IntParameter { Key = "NumberOfDivisions", Value = 10 });

            // Hue: the reference (top) colour at 0 degrees (red) at 100 % of the Y range, the
            // bottom colour 240 degrees on (blue) at 0 %.
            foreach (string gram in new[] { "Spectrogram", "Powergram" })
            {
                AddIfMissing(d, new DoubleParameter { Key = gram + "Hue", FormatString = "{0:F1}" });
                AddIfMissing(d, new IntParameter { Key = gram + "RefHuePosition", Value = 100, MinValue = 0, MaxValue = 100 });
                AddIfMissing(d, new IntParameter { Key = gram + "BottomHuePosition", Value = 0, MinValue = 0, MaxValue = 100 });
            }

            // Zoom limits of each gram type (StoredGramType is the index): X in Hz or s, the
            // vertical limits as history start times in s.
            foreach (string key in new[] { "GramZoomLeft", "GramZoomRight", "GramZoomBottom", "GramZoomSlices", "GramZoomLeftUi", "GramZoomRightUi", "GramZoomBottomUi", "GramZoomTopUi" })
            {
                AddIfMissing(d, new DoubleParameterArray(key, grams));
            }
            foreach (string key in new[] { "GramZoomState", "GramZoomMonitorXUi", "GramZoomMonitorYUi" })
            {
                AddIfMissing(d, new BooleanParameterArray(key, grams));
            }
        }

        /// <summary>
        /// A center frequency set on a display (a pan of the spectrogram) retunes the sweep.
        /// </summary>
        private void FromCenterUI()
        {
            Freq("Center Frequency").Value = Freq("Center Frequency UI").Value;
            FromCenterSpan();
        }

        private static void AddIfMissing(DataDictionary d, IDataObject item)
        {
            if (!d.Contains(item.Key))
            {
                d.Add(item);
            }
        }
    }
}
