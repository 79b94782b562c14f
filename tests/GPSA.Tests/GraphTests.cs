/*
 * Paints a spectrum display into a bitmap and checks that the trace, graticule, limit line, marker
 * and annotation texts land on the pixels their values predict, and checks how the colour bar
 * draws its bands. Each display test builds one synthetic trace with MakeTrace, lays it on a fixed
 * 600 by 400 display with MakeDisplay, may add a limit or a marker, then paints through the
 * harness's Paint and probes pixels relative to the graticule's DrawArea. Rows follow from a 0 dBm
 * reference and 10 dB per division over ten divisions, so -20 dBm sits two tenths of the grid
 * height below its top.
 */
using System.Drawing;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.SweptSA;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;
using static GPSA.Tests.DisplayHarness;

// libgdiplus lays text out through pango, which crashes when two threads draw text at once, so the
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GPSA.Tests
{
    public class GraphTests
    {
        // A 101-point trace from 1 GHz to 2 GHz at -50 dBm with one point at -20 dBm in the middle.
        private static UserTrace MakeTrace()
        {
            var trace = new UserTrace { Update = true, Display = true };
            var spectrum = (SweptSpectrum)trace.Output;
            spectrum.Resize(101);
            for (int i = 0; i < 101; i++)
            {
                // X and Freq both hold the frequency, 1 GHz plus 10 MHz per point, so point 50 is
                // 1.5 GHz and point 100 is exactly 2 GHz.
                spectrum.X[i] = spectrum.Freq[i] = 1e9 + i * 1e7;
                spectrum.Y[i] = i == 50 ? -20.0 : -50.0;
            }
            spectrum.Publish();
            return trace;
        }

        private static GPSADisplay MakeDisplay(UserTrace trace)
        {
            var display = new GPSADisplay { Size = new Size(600, 400) };
            // These four settings fix the pixel mapping the tests rely on: 0 dBm at the top edge,
            // 10 dB per division, 1 GHz at the left edge and 2 GHz at the right.
            display.Coordinate.ReferenceLvl = 0.0;
            display.Coordinate.YScalePerDiv = 10.0;
            display.StartFreq = 1e9;
            display.StopFreq = 2e9;
            display.UpdateTraces(new[] { trace }, 0, false);
            return display;
        }

        /// <summary>
        /// Looks for an exact ARGB match anywhere in the 3 by 3 block centred on (x, y), so a line
        /// drawn one pixel off the computed spot still counts; the centre must lie at least one
        /// pixel inside the bitmap, as GetPixel throws outside it.
        /// </summary>
        private static bool Near(Bitmap bmp, int x, int y, Color color)
        {
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (bmp.GetPixel(x + dx, y + dy).ToArgb() == color.ToArgb())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void DisplayPaintsGraticuleTraceAndAnnotationWhereTheValuesSay()
        {
            GPSADisplay display = MakeDisplay(MakeTrace());
            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                Color traceColor = display.Traces[0].NormalColor;
                // -20 dBm at 1.5 GHz: half way across, two of ten 10 dB divisions down.
                Assert.True(Near(bmp, grid.Left + grid.Width / 2, grid.Top + grid.Height * 2 / 10, traceColor));
                // The floor at -50 dBm, a quarter across, and nothing of the trace above it.
                Assert.True(Near(bmp, grid.Left + grid.Width / 4, grid.Top + grid.Height * 5 / 10, traceColor));
                // Three tenths down is -30 dBm; at 1.25 GHz the trace lies at -50 dBm, so no trace
                // pixel may be found there.
                Assert.False(Near(bmp, grid.Left + grid.Width / 4, grid.Top + grid.Height * 3 / 10, traceColor));
                // A vertical grid line one division in.
                Assert.Equal(display.Themes.GraticuleColor.ToArgb(), bmp.GetPixel(grid.Left + grid.Width / 10, grid.Top + grid.Height * 7 / 10).ToArgb());
                // Side labels, reference level and X axis texts drawn over the background.
                Color back = display.BackColor;
                // Side annotation 2 marks the third grid line from the top: 0 dBm minus 2 × 10 dB
                // gives -20.0.
                Assert.Equal("-20.0", display.Graticule.YSideAnnotation[2].FormatedString);
                Assert.Equal("Ref 0.00 dBm", display.YRef.FormatedString);
                // Center is (1 + 2) / 2 = 1.5 GHz and Span is 2 - 1 = 1 GHz, both derived from
                // StartFreq and StopFreq.
                Assert.Equal("Center 1.500 GHz", display.Annotation.XAxis.X1.FormatedString);
                Assert.Equal("Span 1.000 GHz", display.Annotation.XAxis.X2.FormatedString);
                // The margin left of the grid holds the side labels and the strip 3 pixels below
                // it the X axis texts; each region's harness Count against the background must
                // pass its threshold, 100 and 40.
                Assert.True(Count(bmp, new Rectangle(0, grid.Top, grid.Left - 2, grid.Height), back, true) > 100);
                Assert.True(Count(bmp, new Rectangle(grid.Left, grid.Bottom + 3, 120, 14), back, true) > 40);
            }
        }

        [Fact]
        public void LimitLineColoursTheTracePastItAndShowsFail()
        {
            UserTrace trace = MakeTrace();
            GPSADisplay display = MakeDisplay(trace);
            // Of the handler's six limits only the first is switched on, as an upper limit tested
            // against trace 0 and flat at -30 dBm from 1 GHz to 2 GHz.
            var limits = new LimitHandler(6);
            Limit limit = limits[0];
            limit.On = true;
            limit.Upper = true;
            limit.TraceNum = 0;
            limit.SetPoints(new[] { 1e9, 2e9 }, new[] { -30.0, -30.0 }, 0.0);
            double[] y = ((SweptSpectrum)limit.Spectrum).Y;

            // The display is fed in this order: clear the traces holding Y limits, assign limit
            // traces, attach limit 0 and draw its line, then test the trace and pass the handler's
            // pass/fail state to the display.
            display.ClearTraceNumWithYLimit();
            display.LimitAssignments(0, y.Length);
            display.SetLimitAssignments(0, limit, y, null);
            display.UpdateLimitLine(0, limit, y, null);
            // The -20 dBm peak is above the -30 dBm upper limit, so the trace fails there, while
            // the -50 dBm floor stays below it.
            limit.Test(trace.Result);
            limits.TestLimits = true;
            display.UpdateLimitPassFail(limits);

            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                // The peak above the -30 dBm limit is red, the floor keeps the trace colour.
                Assert.True(Near(bmp, grid.Left + grid.Width / 2, grid.Top + grid.Height * 2 / 10, Color.Red));
                Assert.True(Near(bmp, grid.Left + grid.Width / 4, grid.Top + grid.Height * 5 / 10, display.Traces[0].NormalColor));
                // The limit line at -30 dBm in the dimmed trace colour.
                Color limitColor = display.Traces[display.LimitTraceStartIndex].NormalColor;
                // The limit line is drawn as its own trace from LimitTraceStartIndex on; its
                // colour must differ from trace 0's, or the pixel check below could not tell the
                // two apart.
                Assert.NotEqual(display.Traces[0].NormalColor.ToArgb(), limitColor.ToArgb());
                Assert.True(Near(bmp, grid.Left + grid.Width / 4, grid.Top + grid.Height * 3 / 10, limitColor));
                // "Trace 1 Fail" in red at the top left of the graticule.
                Rectangle text = new Rectangle(display.Graticule.XMarginLeft + 7, display.Graticule.YMarginTop + 10, 120, 19);
                Assert.True(Count(bmp, text, Color.Red) > 30);
            }
        }

        [Fact]
        public void MarkerIsDrawnOnTheTraceWithItsReadout()
        {
            // Markers and band functions come from a measurement engine; its first user trace is
            // replaced by the synthetic trace so that the marker and the display share one trace.
            GpsaEngine engine = new GPSAMeasurement().Engine;
            engine.UserTraces[0] = MakeTrace();
            GPSADisplay display = MakeDisplay(engine.UserTraces[0]);
            Agilent.SA.UI.Marker marker = engine.Markers[0];
            marker.Mode = Agilent.SA.UI.MarkerMode.Normal;
            marker.Plot = engine.UserTraces[0].Output;
            // Index, X and Y are all set by hand to point 50 of the trace: 1.5 GHz and -20 dBm.
            marker.XIndex = 50;
            marker.X = 1.5e9;
            marker.Y = -20.0;

            display.UpdateMarkers(engine);
            display.UpdateMarkerX(engine.Markers);
            // UpdateMarkerYValue returns the readout for marker 0, which is stored in the result
            // field whose formatted text is checked below as -20.00 dBm.
            display.MarkerResults.Result.Value = display.UpdateMarkerYValue(0, engine.Markers, engine.BandFunctions, engine.BandFunctionModes);

            using (Bitmap bmp = Paint(display))
            {
                Rectangle grid = display.Graticule.DrawArea;
                // Two pixels below the peak's point lies inside the filled diamond, so that pixel
                // must be exactly the annotation colour, not the trace colour.
                Color annot = display.Themes.NormalAnnotColor;
                // The selected marker is a filled diamond on the peak.
                Assert.Equal(annot.ToArgb(), bmp.GetPixel(grid.Left + grid.Width / 2, grid.Top + grid.Height * 2 / 10 + 2).ToArgb());
                Assert.Equal("Mkr1 1.500 GHz", display.MarkerResults.FirstLine.FormatedString);
                Assert.Equal("-20.00 dBm", display.MarkerResults.Result.FormatedString);
                // The readout at the top right of the graticule.
                Assert.True(Count(bmp, new Rectangle(grid.Right - 120, grid.Top + 2, 115, 34), display.BackColor, true) > 100);
            }
        }

        [Fact]
        public void ColorBarDrawsItsBandsWithTheLastColourOnTop()
        {
            var bar = new ColorBar();
            bar.UpdateColors(new[] { Color.Red, Color.Lime, Color.Blue });
            using (var bmp = new Bitmap(40, 120))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The 91-pixel-high bar at x 10 to 24 shares its height among three colours with
                // the last on top: at x = 16, y = 20 falls in the blue band, y = 55 in the lime
                // band and y = 90 in the red band.
                Assert.True(bar.DrawColorBarGraph(g, new Rectangle(10, 10, 14, 91), Color.White));
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(16, 20).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(16, 55).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(16, 90).ToArgb());
            }
        }

        [Fact]
        public void ColorBarDrawsNothingInAnEmptyRegionAndAgainWhenTheRegionReturns()
        {
            var bar = new ColorBar();
            bar.UpdateColors(new[] { Color.Red, Color.Lime, Color.Blue });
            var region = new Rectangle(10, 10, 14, 91);
            using (var bmp = new Bitmap(40, 120))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Assert.True(bar.DrawColorBarGraph(g, region, Color.White));
                // A collapsed view, then a graticule taller than the view.
                Assert.False(bar.DrawColorBarGraph(g, new Rectangle(10, 10, 14, 0), Color.White));
                // Both a zero and a negative height make the call return false, and afterwards no
                // bitmap is held.
                Assert.False(bar.DrawColorBarGraph(g, new Rectangle(10, 10, 14, -5), Color.White));
                Assert.Null(bar.GetBitMap());

                // Clearing to black first means the bands found next must have been painted again
                // by this call.
                g.Clear(Color.Black);
                Assert.True(bar.DrawColorBarGraph(g, region, Color.White));
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(16, 20).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(16, 90).ToArgb());
            }
        }
    }
}
