/*
 * Tests the real-time spectrum views of the GPSA measurement: the power-versus-time display's X
 * axis, annotations and trace, the density view's colour picture, and the histogram display's
 * trace and limit drawing. Each view test sets ViewType in the measurement's data dictionary and
 * builds the display with its result object. It then connects events, takes a sweep and draws.
 * Finally it reads the display's coordinates and annotation strings, or paints the display to a
 * bitmap with DisplayHarness.Paint and samples pixels. Later X settings are written into the
 * dictionary and checked at once, with no new sweep or draw, so the connected events alone must
 * carry them to the display.
 */
using System.Drawing;
using Agilent.SA.GPSA;
using Agilent.SA.Graph;
using Agilent.SA.Measurements.Rtsa;
using Agilent.SA.Types;
using Keysight.NativeMemory.Arrays;
using Keysight.SA.Data;
using Rectangle = System.Drawing.Rectangle;
using TraceDrawMode = Xsa.Presentation.DrawEngineBase.TraceDrawMode;
using Xunit;
using static GPSA.Tests.DisplayHarness;

namespace GPSA.Tests
{
    public class PvtTests
    {
        // As Program.cs joins the PVT view: PvtResultData on a PvtDisplay, events, then a sweep
        // and DrawResults each frame.
        [Fact]
        public void PvtShowsTheTimeAxisOfItsReferenceAndTheAcquisitionTexts()
        {
            var meas = new GPSAMeasurement();
            IDataDictionary state = meas.DataDictionary;
            state.SafeGet<IEnumParameter>("ViewType").Value = GpsaViewType.Pvt;
            var display = new PvtDisplay(GpsaEngine.NumTraces) { Size = new Size(600, 400) };
            var result = new PvtResultData(meas, display);
            // Connects the result to the measurement; the X-setting changes later in the test
            // reach the display only through these events.
            result.InitializeEvents();
            meas.Engine.TakeSweep();
            result.DrawResults();

            // Before any X setting changes: reference 0 at the left, 100 us/div.
            Assert.Equal(0.0, display.Coordinate.XMin, 9);
            // Ten divisions of 100 µs from a left reference of 0 give the span from 0 to 1 ms.
            Assert.Equal(1e-3, display.Coordinate.XMax, 9);
            Assert.Equal("0.000 s", display.Annotation.XAxis.X1.FormatedString);
            Assert.Equal("1.000 ms", display.Annotation.XAxis.X2.FormatedString);
            Assert.Equal("Scale/Div 100.0 µs", display.Annotation.XAxis.FreqOffset.FormatedString);
            Assert.True(display.Annotation.XAxis.FreqOffset.Visible);
            Assert.Equal("Acq BW 10.00 MHz", display.Annotation.XAxis.Rbw.FormatedString);
            Assert.StartsWith("Acq Time", display.Annotation.XAxis.SweepTime.FormatedString);

            // The PVT trace: power over the acquisition time, the -20 dBm signal in the span.
            BasicTrace trace = display.Traces.Items[RtsaCommon.GetPvtStartIndex()];
            Assert.True(trace.On);
            Assert.False(trace.ViewMode);
            // 1001 points over 1 ms put one point every 1 µs, so point 1000 lies at 1 ms and point
            // 500 in the middle of the acquisition.
            Assert.Equal(1001, trace.NumValidPoints);
            Assert.Equal(1e-3, trace.RawData[1000].X, 9);
            Assert.InRange(trace.RawData[500].Y, -21.0, -19.0);
            // Each PVT trace takes its own colour from the trace palette.
            Assert.NotEqual(display.Traces.Items[0].NormalColor, display.Traces.Items[1].NormalColor);

            state.SafeGet<IEnumParameter>("PvtXRefPosition").Value = XAxisRefPosition.Center;
            // A centred reference of 0 splits the same 1 ms span into -500 µs to +500 µs.
            Assert.Equal(-500e-6, display.Coordinate.XMin, 9);
            Assert.Equal(500e-6, display.Coordinate.XMax, 9);
            Assert.Equal("-500.0 µs", display.Annotation.XAxis.X1.FormatedString);

            state.SafeGet<ITimeParameter>("PvtXRefValue").Value = 2e-3;
            state.SafeGet<ITimeParameter>("PvtXScalePerDiv").Value = 50e-3;
            state.SafeGet<IEnumParameter>("PvtXRefPosition").Value = XAxisRefPosition.Right;
            // With the reference at 2 ms on the right edge and 50 ms/div, the left edge is 2 ms -
            // 10 × 50 ms = -498 ms.
            Assert.Equal(-498e-3, display.Coordinate.XMin, 9);
            Assert.Equal(2e-3, display.Coordinate.XMax, 9);
            Assert.Equal("Scale/Div 50.00 ms", display.Annotation.XAxis.FreqOffset.FormatedString);
        }

        // As Program.cs joins the density view: the histogram display with the engine's density
        // picture drawn before its traces and the palette in its colour strip.
        [Fact]
        public void DensityViewShowsWhereTheTracePointsFallWithTheColourStrip()
        {
            var meas = new GPSAMeasurement();
            IDataDictionary state = meas.DataDictionary;
            state.SafeGet<IEnumParameter>("ViewType").Value = GpsaViewType.Intensity;
            var display = new HistogramDisplay(GpsaEngine.NumTraces) { Size = new Size(600, 400) };
            var result = new SweptMeasResultData(meas, GpsaViewType.Intensity, display);
            result.InitializeEvents();
            // The renderer reads the engine's RTSA results directly, and the bridge links its
            // palette to the dictionary; each palette the bridge reports is copied into the
            // display's colour strip.
            var renderer = new HistogramRenderer { ResultData = meas.Engine.RtsaResults };
            var bridge = new HistogramRendererStateBridge(state, renderer);
            bridge.PaletteChanged += colors => display.UpdateLeftColorBarColors(colors);
            bridge.ConnectEvents();
            // The test expects the strip to be coloured after this call, without any palette
            // setting being changed.
            bridge.InitializePalette();
            // Drawing in DrawAfterBackground puts the density picture under the traces.
            display.DrawAfterBackground += (sender, e) => renderer.DrawHistogram(e.Graphics, display.Graticule.DrawArea);
            // Only the picture: the trace itself is not shown.
            state.SafeGet<IBooleanParameterArray>("Trace Display")[0].Value = false;
            // Five sweeps and draws feed the picture before it is painted.
            for (int i = 0; i < 5; i++)
            {
                meas.Engine.TakeSweep();
                result.DrawResults();
            }

            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                int center = grid.Left + grid.Width / 2;
                // A column 45% across the grid, off the centred signal, serves as the column with
                // no signal.
                int empty = grid.Left + grid.Width * 45 / 100;
                // 0 dBm at the top, 10 dB/div: the 1 GHz signal's -20 dBm peak at the center,
                // nothing at -55 dBm where no signal is.
                Assert.True(Lit(bmp, center - 2, center + 2, Row(grid, -20.0) - 3, Row(grid, -20.0) + 3));
                Assert.False(Lit(bmp, empty - 2, empty + 2, Row(grid, -55.0) - 3, Row(grid, -55.0) + 3));
                // The noise floor, near -95 dBm, is lit in the empty column.
                Assert.True(Lit(bmp, empty, empty, Row(grid, -90.0), grid.Bottom - 1));

                // The colour strip right of the grid runs through the palette.
                int strip = grid.Right + 7;
                Color top = bmp.GetPixel(strip, grid.Top + 3);
                Color bottom = bmp.GetPixel(strip, grid.Bottom - 3);
                Assert.NotEqual(Color.Black.ToArgb(), top.ToArgb());
                Assert.NotEqual(top.ToArgb(), bottom.ToArgb());
            }
        }

        /// <summary>
        /// Maps a level in dBm to a pixel row on a grid with 0 dBm at the top and 100 dB over its
        /// height; for a grid 300 pixels high with its top at 20, -20 dBm gives 20 + 300 × 20 / 100
        /// = 80.
        /// </summary>
        private static int Row(Rectangle grid, double dbm)
        {
            return grid.Top + (int)(grid.Height * -dbm / 100.0);
        }

        /// <summary>
        /// True when any pixel in the inclusive rectangle x0..x1, y0..y1 is not grey; a range whose
        /// start lies past its end checks nothing and gives false.
        /// </summary>
        private static bool Lit(Bitmap bmp, int x0, int x1, int y0, int y1)
        {
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // Grid lines and background are grey; the picture is in colour.
                    if (c.R != c.G || c.G != c.B)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void HistogramDisplayDrawsItsTraceInMagnitudeModeAndTheLimitInTraceZerosColour()
        {
            var display = new HistogramDisplay(GpsaEngine.NumTraces) { Size = new Size(600, 400) };
            // With the top at 0 dBm on the same 100 dB grid, a -30 dBm line falls 3/10 of the way
            // down, which is the row checked below.
            display.SclYMax = 0;
            Assert.Equal(TraceDrawMode.Magnitude, display.Traces[0].DrawMode);

            // The limit traces start at LimitTraceStartIndex; this one is coloured red so that a
            // line drawn in its own colour would be caught.
            BasicTrace limit = display.Traces.Items[display.LimitTraceStartIndex];
            limit.NormalColor = Color.Red;
            var y = new DoubleArray(2);
            y[0] = -30.0;
            y[1] = -30.0;
            // Two points at -30 dBm across X from 0 to 1 form a flat line over the whole range set
            // next.
            limit.Update(new[] { 0.0, 1.0 }, y, 2, 2, 0);
            limit.On = true;
            display.SetUpXRange(0.0, 1.0);

            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                int x = grid.Left + grid.Width / 2;
                int row = grid.Top + grid.Height * 3 / 10;
                Color expected = display.Traces.Items[0].NormalColor;
                bool found = false;
                // Five rows around the expected line allow for rounding; one of them must be in
                // trace 0's colour, and none may be red.
                for (int yy = row - 2; yy <= row + 2; yy++)
                {
                    found |= bmp.GetPixel(x, yy).ToArgb() == expected.ToArgb();
                    Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(x, yy).ToArgb());
                }
                Assert.True(found);
            }
        }
    }
}
