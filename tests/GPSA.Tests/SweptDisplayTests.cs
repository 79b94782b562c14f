using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.GPSA;
using Agilent.SA.Graph;
using Agilent.SA.Measurements.SweptSA;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Xunit;
using static GPSA.Tests.DisplayHarness;
using MarkerMode = Agilent.SA.UI.MarkerMode;

namespace GPSA.Tests
{
    public class SweptDisplayTests
    {
        // As a program joins them: measurement, result data on a display, events, then each
        // frame a sweep and DrawResults.
        [Fact]
        public void EachSweepReachesTheDisplayTraceAndAnnotation()
        {
            var meas = new GPSAMeasurement();
            var display = new GPSADisplay { Size = new Size(600, 400) };
            var result = new SweptMeasResultData(meas, GpsaViewType.SpecAn, display);
            result.InitializeEvents();

            meas.Engine.TakeSweep();
            result.DrawResults();
            Assert.Equal(1001, display.Traces[0].NumValidPoints);
            // The 1 GHz, -20 dBm signal sits at the center point.
            Assert.Equal(1e9, display.Traces[0].RawData[500].X, 0);
            Assert.InRange(display.Traces[0].RawData[500].Y, -21.0, -19.0);
            Assert.Equal("Center 1.000000 GHz", display.Annotation.XAxis.X1.FormatedString);
            Assert.Equal("Span 10.00 MHz", display.Annotation.XAxis.X2.FormatedString);

            meas.DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value = 1.002e9;
            meas.Engine.TakeSweep();
            result.DrawResults();
            // The next sweep is drawn on the new axis: the -45 dBm signal is now at the center.
            Assert.Equal(1.002e9, display.Traces[0].RawData[500].X, 0);
            Assert.InRange(display.Traces[0].RawData[500].Y, -46.0, -44.0);
            Assert.Equal("Center 1.002000 GHz", display.Annotation.XAxis.X1.FormatedString);
        }

        // A held sweep is drawn again in the new Y scale, and after the display is switched
        // back on, in both cases without a new sweep event.
        [Fact]
        public void ScaleChangeAndDisplayOnRedrawTheHeldSweep()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            Sweep(meas, result);
            d.SafeGet<IEnumParameter>("Y Scale Type").Value = Agilent.SA.Types.ScaleType.Lin;
            result.DrawResults();
            // The -20 dBm signal is 22.4 mVrms into 50 ohm.
            Assert.Equal(0.0224, display.Traces[0].RawData[500].Y, 4);

            // A sweep taken while the view's events are off reaches it when the display is
            // switched on again.
            result.UnInitializeEvents();
            d.SafeGet<IFrequencyParameter>("Center Frequency").Value = 1.002e9;
            meas.Engine.TakeSweep();
            result.InitializeEvents();
            d.SafeGet<IBooleanParameter>("DisplayEnable").Value = false;
            d.SafeGet<IBooleanParameter>("DisplayEnable").Value = true;
            result.DrawResults();
            Assert.Equal(1.002e9, display.Traces[0].RawData[500].X, 0);
        }

        // The trace label follows the trace's detector, and for the average detector the
        // average type.
        [Fact]
        public void TraceLabelShowsTheDetector()
        {
            var meas = new GPSAMeasurement();
            var display = new GPSADisplay { Size = new Size(600, 400) };
            var result = new SweptMeasResultData(meas, GpsaViewType.SpecAn, display);
            result.InitializeEvents();
            Assert.Equal("NORM", display.Traces[0].Label.Name);

            meas.DataDictionary.SafeGet<IEnumParameterArray>("Detector")[0].Value = Detector.Average;
            Assert.Equal("LG AVG", display.Traces[0].Label.Name);
            meas.DataDictionary.SafeGet<IEnumParameter>("Average Type").Value = AverageType.Voltage;
            Assert.Equal("VAVG", display.Traces[0].Label.Name);
            Assert.Equal("PEAK", DisplayUtils.DetectorAnnotation(Detector.PosPeak, AverageType.Log, TraceMathMode.None));
        }

        // Zero span draws over the sweep time; start/stop, offsets and a linear Y axis.
        [Fact]
        public void AxesFollowZeroSpanStartStopOffsetsAndLinearScale()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IFrequencyParameter>("Span").Value = 0;
            d.SafeGet<ITimeParameter>("Sweep Time").Value = 2e-3;
            Sweep(meas, result);
            Assert.Equal(0.0, display.Coordinate.XMin);
            Assert.Equal(2e-3, display.Coordinate.XMax, 9);
            Assert.Equal(2e-3, display.Traces[0].RawData[1000].X, 9);

            d.SafeGet<IFrequencyParameter>("Span").Value = 10e6;
            d.SafeGet<IBooleanParameter>("CenterSpanMode").Value = false;
            d.SafeGet<IFrequencyParameter>("Frequency Offset").Value = 1e6;
            d.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten").Value = 20;
            d.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value = 5;
            d.SafeGet<IEnumParameterArray>("MarkerMode")[0].Value = MarkerMode.Normal;
            d.SafeGet<IDoubleParameterArray>("MarkerXBase")[0].Value = 1e9;
            Sweep(meas, result);
            Paint(display).Dispose();
            Assert.Equal("Start 0.995000 GHz", display.Annotation.XAxis.X1.FormatedString);
            Assert.Equal("Stop 1.005000 GHz", display.Annotation.XAxis.X2.FormatedString);
            Assert.Equal("Freq Offset 1.0000 MHz", display.Annotation.XAxis.FreqOffset.FormatedString);
            Assert.Equal(20.0, display.Attenuation);
            Assert.Equal("Ref 5.00 dBm", display.YRef.FormatedString);
            // Tuned 1 MHz below the entered range: the 1 GHz input (point 600) is drawn six tenths
            // across, at 1.001 GHz, where a marker on it reads.
            Assert.InRange(display.Traces[0].RawData[600].Y, -16.0, -14.0);
            Assert.Equal(0.6, (display.Traces[0].RawData[600].X - display.Coordinate.XMin) / (display.Coordinate.XMax - display.Coordinate.XMin), 6);
            Assert.Equal(1.001e9, d.SafeGet<ITimeFreqParameterArray>("MarkerXAnnot")[0].Value, 0);

            d.SafeGet<IEnumParameter>("Y Scale Type").Value = Agilent.SA.Types.ScaleType.Lin;
            d.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit").Value = AntennaAmplitudeUnit.V;
            Paint(display).Dispose();
            Assert.Equal("Ref 397.6 mVrms", display.YRef.FormatedString);
            // The bottom line is 0 V, also where ten steps down from the top leave a round-off.
            d.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value = 0;
            Paint(display).Dispose();
            Assert.Equal("0.00 Vrms", display.Graticule.YSideAnnotation[10].FormatedString);
        }

        // A manual RBW and VBW are marked "#", the filter type names the RBW.
        [Fact]
        public void ManualBandwidthsAreMarkedWithTheirFilter()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IBooleanParameter>("RbwMode").Value = false;
            d.SafeGet<IBooleanParameter>("VbwMode").Value = false;
            d.SafeGet<IFrequencyParameter>("Resolution Band Width").Value = 30e3;
            d.SafeGet<IFrequencyParameter>("Video Bandwidth").Value = 3e3;
            d.SafeGet<IEnumParameter>("Resolution Bandwidth Filter Bandwidth").Value = RbwFilterBw.Cispr;
            Assert.Equal("#Res BW (-6dB) 30.0 kHz", display.Annotation.XAxis.Rbw.FormatedString);
            Assert.Equal("#VBW 3.0 kHz", display.Annotation.XAxis.Vbw.FormatedString);
        }

        private class MouseDisplay : GPSADisplay
        {
            public void Drag(int fromX, int toX)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, fromX, 100, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, toX, 100, 0));
            }
        }

        // Normal, delta and fixed markers on the trace; dragging one writes its X.
        [Fact]
        public void MarkersSitOnTheTraceAndFollowADrag()
        {
            var display = new MouseDisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            IEnumParameterArray mode = d.SafeGet<IEnumParameterArray>("MarkerMode");
            IDoubleParameterArray x = d.SafeGet<IDoubleParameterArray>("MarkerXBase");
            mode[0].Value = MarkerMode.Normal;
            x[0].Value = 1e9;
            mode[1].Value = MarkerMode.Delta;
            d.SafeGet<IIntParameterArray>("MarkerRef")[1].Value = 1;
            x[1].Value = 1.002e9;
            mode[2].Value = MarkerMode.Fixed;
            x[2].Value = 0.9965e9;
            d.SafeGet<IIntParameter>("SelectedMarker").Value = 2;
            Sweep(meas, result);
            Assert.Equal(Agilent.SA.Graph.MarkerMode.SINGLE, display.Markers.Items[0].Mode);
            Assert.Equal(Agilent.SA.Graph.MarkerMode.MULTIPLE, display.Markers.Items[1].Mode);
            Assert.Equal(Agilent.SA.Graph.MarkerMode.SINGLE, display.Markers.Items[2].Mode);
            Assert.InRange(display.Markers.Items[1].Y, -46.0, -44.0);
            Assert.InRange(d.SafeGet<IMarkerYParameterArray>("MarkerY")[1].Value, -26.0, -24.0);

            // Marker 3 is dragged from its place a quarter across to the middle.
            Paint(display).Dispose();
            Rectangle grid = display.Graticule.DrawArea;
            display.Drag(display.Coordinate.XTransform(0.9965e9), grid.Left + grid.Width / 2);
            Assert.Equal(3, d.SafeGet<IIntParameter>("SelectedMarker").Value);
            Assert.InRange(x[2].Value, 0.9999e9, 1.0001e9);

            // A band power readout is in dBm, not per hertz.
            d.SafeGet<IEnumParameterArray>("MarkerFunction")[0].Value = BandFunctionMode.Power;
            d.SafeGet<IIntParameter>("SelectedMarker").Value = 1;
            Sweep(meas, result);
            Paint(display).Dispose();
            Assert.Equal("dBm", display.MarkerResults.Result.Unit);
        }

        // A repaint while the marker's X annotation has no format yet leaves the readout to the
        // next repaint, which shows it once the format is set.
        [Fact]
        public void MarkerReadoutWaitsForTheXFormat()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IEnumParameterArray>("MarkerMode")[0].Value = MarkerMode.Normal;
            d.SafeGet<IDoubleParameterArray>("MarkerXBase")[0].Value = 1e9;
            d.SafeGet<ITimeFreqParameterArray>("MarkerXAnnot")[0].FormatString = null;
            result.DrawResults();
            // The sweep formats the annotation by the trace's resolution; its repaint shows it.
            Sweep(meas, result);
            Assert.Equal("Mkr1 1.000 000 GHz", display.MarkerResults.FirstLine.FormatedString);
        }

        // Numbers at the peaks above the threshold; the threshold line shows its level.
        [Fact]
        public void PeaksAboveTheThresholdAreNumbered()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IBooleanParameter>("PeakTableState").Value = true;
            d.SafeGet<IAmplitudeParameter>("PeakThreshold").Value = -50;
            d.SafeGet<IBooleanParameter>("PeakThreshLineState").Value = true;
            Sweep(meas, result);
            Assert.Equal(2, display.PeakAnnot.NumPeaks);
            Assert.InRange(display.PeakAnnot.Peaks[0].X, 0.9999e9, 1.0001e9);
            Assert.InRange(display.PeakAnnot.Peaks[1].X, 1.0019e9, 1.0021e9);
            Assert.Equal("-50.00 dBm", display.PkThreshLine.Label.FormatedString);
        }

        // A failed limit shows its Fail text; the correction editor draws the correction
        // trace and its edit cursor.
        [Fact]
        public void LimitFailsAndCorrectionEditorShowsItsTrace()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IListParameterArray>("LimitFreqData")[0].Value = new ListValue(new[] { 995e6, 1005e6 });
            d.SafeGet<IListParameterArray>("LimitAmplData")[0].Value = new ListValue(new[] { -30.0, -30.0 });
            d.SafeGet<IBooleanParameterArray>("LimitState")[0].Value = true;
            Sweep(meas, result);
            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                Assert.True(Count(bmp, new Rectangle(grid.Left, grid.Top, 150, 40), display.CDraw.AltColor[0]) > 20);
            }

            d.SafeGet<IListParameterArray>("AmpcorFreqData")[0].Value = new ListValue(new[] { 995e6, 1005e6 });
            d.SafeGet<IListParameterArray>("AmpcorAmplData")[0].Value = new ListValue(new[] { 10.0, 20.0 });
            d.SafeGet<IBooleanParameterArray>("AmpcorState")[0].Value = true;
            d.SafeGet<IBooleanParameter>("AmpcorTableEditorState").Value = true;
            d.SafeGet<IAmplitudeParameter>("YRefValue").Value = 30;
            Sweep(meas, result);
            // The 1 GHz signal is corrected by 15 dB; the correction trace runs from 10 to 20 dB
            // with the edit cursor on its first point.
            Assert.InRange(display.Traces[0].RawData[500].Y, -6.0, -4.0);
            BasicTrace correction = display.Traces[display.AmpcorTraceIndex];
            Assert.True(correction.On);
            Assert.Equal(10.0, correction.RawData[0].Y);
            using (Bitmap bmp = Paint(display))
            {
                int x = display.Coordinate.XTransform(995e6);
                int y = display.Coordinate.YTransform(10.0);
                Assert.True(Count(bmp, new Rectangle(x - 7, y - 7, 14, 14), display.Themes.PassColor) > 30);
            }

            // The correction line takes its points from buffers longer than its point count.
            display.CorrectionLine.Update(new[] { 996e6, 1004e6, 0, 0 }, new[] { -10.0, -10.0, 0, 0 }, 2);
            using (Bitmap bmp = Paint(display))
            {
                int y = display.Coordinate.YTransform(-10.0);
                Assert.True(Count(bmp, new Rectangle(display.Coordinate.XTransform(997e6), y - 1, 50, 3), Color.FromArgb(0, 95, 255)) > 30);
            }
        }

        // An upper limit's negative margin keeps its margin line on a linear scale.
        [Fact]
        public void LimitMarginLineOnALinearScale()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            DataDictionary d = meas.DataDictionary;
            d.SafeGet<IListParameterArray>("LimitFreqData")[0].Value = new ListValue(new[] { 995e6, 1005e6 });
            d.SafeGet<IListParameterArray>("LimitAmplData")[0].Value = new ListValue(new[] { -35.0, -35.0 });
            d.SafeGet<IRelativeAmplitudeParameterArray>("LimitMargin")[0].Value = -5;
            d.SafeGet<IBooleanParameterArray>("LimitState")[0].Value = true;
            d.SafeGet<IEnumParameter>("Y Scale Type").Value = Agilent.SA.Types.ScaleType.Lin;
            Sweep(meas, result);
            BasicTrace margin = display.Traces[display.MarginTraceStartIndex];
            Assert.True(margin.On);
            double expected = Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(meas.Engine.LimitHandler[0].MarginY[0], 50);
            Assert.Equal(expected, margin.RawData[0].Y, 9);
        }
    }
}
