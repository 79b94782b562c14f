using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Xunit;
using static GPSA.Tests.DisplayHarness;
using MarkerMode = Agilent.SA.UI.MarkerMode;

namespace GPSA.Tests
{
    // The swept views as Program.cs joins them: result data on the display, events connected,
    // then the settings; each sweep is drawn through DrawResults.
    public class SweptViewTests
    {
        private static void Set(GPSAMeasurement meas, string key, int index, object value)
        {
            var item = (Keysight.SA.Data.IDataObject)meas.DataDictionary.SafeGet(key);
            ((Keysight.SA.Data.IDataObject)(index < 0 ? item : ((IParameterArray)item)[index])).Value = value;
        }

        private static System.Collections.Generic.IEnumerable<string> Texts(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(Texts(c)));
        }

        // DL and FL lines with their labels, the video trigger level line, TL in zero span.
        [Fact]
        public void DisplayLinesAndTriggerLevelLine()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "DisplayLine", 0, -30.0);
            Set(meas, "DisplayLineState", 0, true);
            Set(meas, "FrequencyLine", 0, 1.003e9);
            Set(meas, "FrequencyLineState", 0, true);
            Set(meas, "TriggerSource", -1, TriggerSource.Video);
            Set(meas, "Video Trigger Level", -1, -50.0);
            Sweep(meas, result);
            Assert.True(display.ExtraHDisplayLines[0].Visible);
            Assert.Equal(-30.0, display.ExtraHDisplayLines[0].Value);
            Assert.Equal("DL1 -30.00 dBm", display.ExtraHDisplayLines[0].Label.FormatedString);
            Assert.Equal(1.003e9, display.ExtraVDisplayLines[0].Value);
            Assert.Equal("FL1 1.003000000 GHz", display.ExtraVDisplayLines[0].Label.FormatedString);
            Assert.True(display.TrigLevelLine.Visible);
            Assert.Equal(-50.0, display.TrigLevelLine.Value);
            // The trigger level line carries no label text of its own.
            Assert.Equal("", display.TrigLevelLine.Label.FormatedString);

            Set(meas, "Span", -1, 0.0);
            Set(meas, "TimeLine", 0, 400e-6);
            Set(meas, "TimeLineState", 0, true);
            Sweep(meas, result);
            Assert.False(display.ExtraVDisplayLines[0].Visible);
            Assert.True(display.ExtraVZeroSpanDisplayLines[0].Visible);
            Assert.Equal("TL1 400.0 µs", display.ExtraVZeroSpanDisplayLines[0].Label.FormatedString);
        }

        // The limit test view shades the spectral mask inside the graticule only.
        [Fact]
        public void SpectralMaskShadesTheGraticule()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "ViewType", -1, GpsaViewType.LimitTest);
            Set(meas, "FmtAbsFreqValues", 0, new ListValue(new[] { 995e6, 1005e6 }));
            Set(meas, "FmtAbsAmplValues", 0, new ListValue(new[] { -10.0, -10.0 }));
            Set(meas, "FmtAbsFreqValues", 1, new ListValue(new[] { 995e6, 1005e6 }));
            Set(meas, "FmtAbsAmplValues", 1, new ListValue(new[] { -110.0, -110.0 }));
            Sweep(meas, result);
            Bitmap bmp = Paint(display);
            Rectangle grid = display.Graticule.DrawArea;
            int x = grid.Left + grid.Width * 9 / 20;
            // Above -10 dBm the mask is shaded; the lower mask lies under the axis and shades
            // nothing below the graticule.
            Color upper = bmp.GetPixel(x, grid.Top + 15);
            Assert.True(upper.R > 100 && upper.G == 0, upper.ToString());
            Color below = bmp.GetPixel(x, grid.Bottom + 6);
            Assert.Equal(0, below.R);
        }

        // Gate view shows the gate start, stop and reference lines on the time axis and
        // blanks VBW.
        [Fact]
        public void GateViewLines()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "Span", -1, 0.0);
            Set(meas, "GateView", -1, true);
            Set(meas, "GateControl", -1, GateControl.GATED);
            Set(meas, "GateDelay", -1, 200e-6);
            Set(meas, "GateLength", -1, 300e-6);
            Sweep(meas, result);
            Assert.True(display.StartLine.Visible);
            Assert.Equal(200e-6, display.StartLine.Value, 12);
            Assert.True(display.StopLine.Visible);
            Assert.Equal(500e-6, display.StopLine.Value, 12);
            Assert.True(display.RefLine.Visible);
            Assert.False(display.Ref2Line.Visible);
            Assert.Equal("---", display.Annotation.XAxis.Vbw.FormatedString);
            Assert.Equal("Gate View Sweep", display.Annotation.XAxis.SweepTime.Name.Trim());
        }

        // A min fast set while the swept method hides the bound line places that line
        // once the method is switched to FFT.
        [Fact]
        public void GateBoundLineFollowsASwitchToFft()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "Span", -1, 0.0);
            Set(meas, "GateView", -1, true);
            Set(meas, "GateMethod", -1, GateMethod.SWEPT);
            Sweep(meas, result);
            Paint(display).Dispose();
            Set(meas, "GateReference", -1, 200e-6);
            Set(meas, "GateMinFast", -1, 700e-6);
            Set(meas, "GateMethod", -1, GateMethod.FFT);
            Assert.True(display.Ref2Line.Visible);
            Assert.Equal(900e-6, display.Ref2Line.Value, 12);
            Assert.Equal(200e-6, display.RefLine.Value, 12);
            Assert.Equal(300e-6, display.StartLine.Value, 12);
        }

        // The measure-at-marker panel shows its frequency and three detector readings.
        [Fact]
        public void MeasureAtMarkerPanel()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "MAMWindow", -1, true);
            Set(meas, "MAMFrequency", -1, 1.002e9);
            Sweep(meas, result);
            Assert.True(display.MaMDisplay.Visible);
            string[] texts = Texts(display.MaMDisplay).ToArray();
            Assert.Contains("1.002 000 000 GHz", texts);
            Assert.Contains("1 Peak", texts);
            // The -45 dBm signal at 1.002 GHz, read by each of the three detectors.
            Assert.Equal(3, texts.Count(t => t.StartsWith("-4") && t.EndsWith(" dBm")));
        }

        // In the LTE view the readout shows on the LTE view's graph, and on the other
        // graph while the trace zoom window is active.
        [Fact]
        public void MeasureAtMarkerPanelInTheLteView()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.Lte, out GPSAMeasurement meas);
            var zoomDisplay = new GPSADisplay { Size = new Size(600, 400) };
            var zoom = new SweptMeasResultData(meas, GpsaViewType.TraceZoom, zoomDisplay);
            zoom.InitializeEvents();
            Set(meas, "ViewType", -1, GpsaViewType.Lte);
            Set(meas, "MAMWindow", -1, true);
            Sweep(meas, result);
            Assert.True(display.MaMDisplay.Visible);
            Assert.False(zoomDisplay.MaMDisplay.Visible);

            Set(meas, "TraceZoomWindowActive", -1, true);
            Assert.False(display.MaMDisplay.Visible);
            Assert.True(zoomDisplay.MaMDisplay.Visible);
        }

        // The trace zoom band is painted on the swept graph; the trace zoom view shows the
        // zoomed range and names its sweep.
        [Fact]
        public void ZoomBandAndTraceZoomView()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "TraceZoom", -1, true);
            Set(meas, "TraceZoomCF", -1, 1.002e9);
            Set(meas, "TraceZoomSpan", -1, 1e6);
            Sweep(meas, result);
            Bitmap bmp = Paint(display);
            Rectangle grid = display.Graticule.DrawArea;
            // 1.002 GHz is at 70% of the 995-1005 MHz axis; 40% is outside the 1 MHz band.
            Assert.NotEqual(Color.Black.ToArgb(), bmp.GetPixel(grid.Left + grid.Width * 7 / 10 + 2, grid.Top + 20).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(grid.Left + grid.Width * 2 / 5 + 2, grid.Top + 20).ToArgb());

            var zoomDisplay = new GPSADisplay();
            var zoom = new SweptMeasResultData(meas, GpsaViewType.TraceZoom, zoomDisplay);
            zoom.InitializeEvents();
            Sweep(meas, zoom);
            Assert.Equal("Zoom Sweep", zoomDisplay.Annotation.XAxis.SweepTime.Name);
            Assert.Equal(1.0015e9, zoomDisplay.Coordinate.XMin, 0);
            Assert.Equal(1.0025e9, zoomDisplay.Coordinate.XMax, 0);
        }

        // In zero span the zoomed time trace starts half the zoom points before the zoom
        // center time, on a linear scale as on a log one.
        [Fact]
        public void ZeroSpanTraceZoomOnALinearScale()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            Set(meas, "Span", -1, 0.0);
            Set(meas, "TraceZoom", -1, true);
            Set(meas, "TraceZoomCenterTime", -1, 0.8e-3);
            Set(meas, "TraceZoomPoints", -1, 101);
            Set(meas, "Y Scale Type", -1, Agilent.SA.Types.ScaleType.Lin);
            var zoomDisplay = new GPSADisplay { Size = new Size(600, 400) };
            var zoom = new SweptMeasResultData(meas, GpsaViewType.ZeroSpan, zoomDisplay);
            zoom.InitializeEvents();
            Sweep(meas, zoom);
            Assert.Equal(101, zoomDisplay.Traces[0].NumValidPoints);
            Assert.Equal(0.75e-3, zoomDisplay.Traces[0].RawData[0].X, 9);
            Assert.InRange(zoomDisplay.Traces[0].RawData[0].Y, 0.0, 1.0);
        }

        // In the AIQ view the zoom band sits at the zoom center, also after the center
        // moves, with a frequency offset set.
        [Fact]
        public void AiqZoomBandFollowsTheZoomCenter()
        {
            var display = new GPSADisplay();
            var result = Start(display, GpsaViewType.AIQ, out GPSAMeasurement meas);
            Set(meas, "Frequency Offset", -1, 2e6);
            Set(meas, "TraceZoom", -1, true);
            Assert.Equal(1e9, display.BarGraph.BarMiddleX, 0);
            Set(meas, "TraceZoomCF", -1, 1.001e9);
            Assert.Equal(1.001e9, display.BarGraph.BarMiddleX, 0);
        }

        // Split screen halves the height under the counter line; the counter reads the
        // signal at the marker, and a delta marker the difference to its reference.
        [Fact]
        public void SplitScreenAndCounterLine()
        {
            var control = new GPSADisplayControl();
            var result = Start(control.GpsaScreen, GpsaViewType.SpecAn, out GPSAMeasurement meas);
            control.Size = new Size(600, 423);
            Set(meas, "MarkerMode", 0, MarkerMode.Normal);
            Set(meas, "MarkerXBase", 0, 1.002e9);
            Set(meas, "MarkerCountState", 0, true);
            Sweep(meas, result);
            control.SplitScreen = true;
            control.FreqCountOn = meas.Engine.FreqCntHandler.CounterOn;
            control.Update(meas.Engine);
            control.UpdateFreqCountResult(meas.Engine);
            TextBox counter = control.Controls.OfType<TextBox>().Single();
            Assert.Equal(counter.Height, control.GpsaScreen.Top);
            Assert.Equal((423 - counter.Height) / 2, control.GpsaScreen.Height);
            Assert.Equal(control.GpsaScreen.Bottom, control.OneTraceScreen.Top);
            Assert.EndsWith("     Count1  1 002 000 000.000 Hz", counter.Text);

            Set(meas, "MarkerMode", 1, MarkerMode.Normal);
            Set(meas, "MarkerXBase", 1, 1e9);
            Set(meas, "MarkerRef", 0, 2);
            Set(meas, "MarkerMode", 0, MarkerMode.Delta);
            Sweep(meas, result);
            control.UpdateFreqCountResult(meas.Engine);
            Assert.EndsWith("   ΔCount1  2 000 000.000 Hz", counter.Text);
        }
    }
}
