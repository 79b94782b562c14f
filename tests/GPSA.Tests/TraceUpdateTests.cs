/*
 * Checks the trace update helpers of the ACP, channel power, OBW and monitor spectrum
 * measurements. State builds a DataDictionary with update flags, visible flags and a result trace
 * array. The helpers read these, along with the detector and method entries, and call the supplied
 * callbacks. Each callback appends a string to a list, so the test can compare which traces were
 * drawn and in what order. The detector annotation label of each measurement is checked too.
 */
using System.Collections.Generic;
using Agilent.SA.Measurements.Acpr;
using Agilent.SA.Measurements.ChannelPower;
using Agilent.SA.Measurements.MonitorSpectrum;
using Agilent.SA.Measurements.OccupiedBW;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class TraceUpdateTests
    {
        /// <summary>
        /// Reports fixed point counts through both holder interfaces: number is the total points
        /// and valid is how many of them hold data.
        /// </summary>
        private class Points : IXYPairResultTraceHolder, IDeltaTraceHolder
        {
            public Points(int number, int valid)
            {
                NumberOfPoints = number;
                ValidNumberOfPoints = valid;
            }

            public int NumberOfPoints { get; }
            public int ValidNumberOfPoints { get; }
        }

        /// <summary>
        /// Each flag array takes its length from its input. The traces entry is keyed
        /// "ResultTraceArray" and holds zero-filled float lists of the given lengths.
        /// </summary>
        private static DataDictionary State(string updateKey, string visibleKey, bool[] update, bool[] visible, int[] lengths)
        {
            var data = new DataDictionary();
            var updateFlags = new BooleanParameterArray(updateKey, update.Length);
            updateFlags.Value = update;
            var visibleFlags = new BooleanParameterArray(visibleKey, visible.Length);
            visibleFlags.Value = visible;
            var traces = new SAListParameterArray<float>("ResultTraceArray", lengths.Length);
            for (int i = 0; i < lengths.Length; i++)
            {
                traces[i].Value = new SAListValue<float>(new float[lengths[i]]);
            }
            data.Add(updateFlags);
            data.Add(visibleFlags);
            data.Add(traces);
            return data;
        }

        private static void AcpUpdate(DataDictionary data, List<string> calls)
        {
            AcpTraceUpdateUtil.UpdateTraceIfNeeded(data,
                new IXYPairResultTraceHolder[] { new Points(5, 4), new Points(5, 5), new Points(5, 5) }, null,
                (trace, points, valid, array) => calls.Add("acp " + trace + " " + points + " " + valid + " " + array[trace].Value.Length));
        }

        [Fact]
        public void TraceRefreshCallsTheCallbacksOfEachMeasurement()
        {
            var calls = new List<string>();

            // ACP: trace 0 is updated and visible, trace 1 is hidden, trace 2 has no new data.
            DataDictionary acp = State(AcprNameStrings.TraceUpdateArray, AcprNameStrings.TraceVisibleArray,
                new[] { true, true, false }, new[] { true, false, true }, new[] { 5, 5, 5 });
            acp["AcpMeasurementMethod"] = new EnumParameter { Value = AclrEnum.MeasurementMethod.FftExact };
            acp["Detector"] = new EnumParameter { Value = Detector.Rms };
            AcpUpdate(acp, calls);
            // Only trace 0 is drawn: trace 1 is updated but hidden, and trace 2 is visible but has
            // no update flag.
            Assert.Equal(new[] { "acp 0 5 4 5" }, calls);
            Assert.Equal("RMS AVG", AcpTraceUpdateUtil.GetTraceAnnotationLabel(acp));

            // Channel power: the spectrum first, then the limit line only while limits are on.
            calls.Clear();
            // The flag arrays are empty under unrelated keys. The calls then depend on the Limit
            // State entry: the spectrum callback runs each time, and the limit callback only while
            // the state is true.
            DataDictionary chp = State("u", "v", new bool[0], new bool[0], new[] { 5, 5 });
            chp["Limit State"] = new BooleanParameter { Value = true };
            chp["Detector"] = new EnumParameter { Value = Detector.Sample };
            ChpTraceUpdateUtil.UpdateTraceUtil(() => calls.Add("spectrum"), () => calls.Add("limit"), chp);
            ((IBooleanParameter)chp["Limit State"]).Value = false;
            ChpTraceUpdateUtil.UpdateTraceUtil(() => calls.Add("spectrum"), () => calls.Add("limit"), chp);
            Assert.Equal(new[] { "spectrum", "limit", "spectrum" }, calls);
            Assert.Equal("SAMP", ChpTraceUpdateUtil.GetTraceAnnotationLabel(chp));

            // OBW: the detector label.
            var obw = new DataDictionary();
            obw["Detector"] = new EnumParameter { Value = Detector.Negative_Peak };
            Assert.Equal("NPEAK", ObwTraceUpdateUtil.GetTraceAnnotationLabel(obw));

            // Monitor spectrum: a full trace, a one-point trace, an empty result, a hidden trace.
            calls.Clear();
            DataDictionary monitor = State(NameStrings.TraceUpdateArray, NameStrings.TraceVisibleArray,
                new[] { true, true, true, true }, new[] { true, true, true, false }, new[] { 5, 1, 0, 5 });
            // Every detector starts as Average, then traces 1 and 2 are set to Positive and
            // Normal, which the labels below read as "RMS AVG", "PEAK" and "NORM".
            var detectors = new EnumParameterArray(NameStrings.DetectorArray, 4, Detector.Average);
            detectors[1].Value = Detector.Positive;
            detectors[2].Value = Detector.Normal;
            monitor.Add(detectors);
            MonitorSpectrumTraceUpdateUtil.UpdateResult(
                (trace, visible) => calls.Add("visible " + trace + " " + visible),
                trace => calls.Add("one point " + trace),
                trace => calls.Add("redraw " + trace),
                new IDeltaTraceHolder[] { new Points(5, 5), new Points(1, 1), new Points(5, 5), new Points(5, 5) },
                monitor);
            // Trace 0 is redrawn; trace 1's holder has one point, so it takes the one-point
            // callback instead. Trace 2's result is empty, so it is reported not visible and not
            // drawn. Trace 3 is hidden and produces no calls.
            Assert.Equal(new[] { "visible 0 True", "redraw 0", "visible 1 True", "one point 1", "visible 2 False" }, calls);
            Assert.Equal("RMS AVG", MonitorSpectrumTraceUpdateUtil.GetTraceAnnotationLabel(0, monitor));
            Assert.Equal("PEAK", MonitorSpectrumTraceUpdateUtil.GetTraceAnnotationLabel(1, monitor));
            Assert.Equal("NORM", MonitorSpectrumTraceUpdateUtil.GetTraceAnnotationLabel(2, monitor));
        }

        [Fact]
        public void AcpTracesAreDrawnWhenTheMethodIsHeldAsItsNumber()
        {
            var calls = new List<string>();
            DataDictionary acp = State(AcprNameStrings.TraceUpdateArray, AcprNameStrings.TraceVisibleArray,
                new[] { true, false, false }, new[] { true, true, true }, new[] { 5, 5, 5 });
            // The method is stored as its int value rather than as the enum; trace 0 must still be
            // drawn, and traces 1 and 2 are skipped because their update flags are false.
            acp["AcpMeasurementMethod"] = new EnumParameter { Value = (int)AclrEnum.MeasurementMethod.FftBinned };

            AcpUpdate(acp, calls);

            Assert.Equal(new[] { "acp 0 5 4 5" }, calls);
        }
    }
}
