using System;
using System.Drawing;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class SpectrogramTests
    {
        // The spectrogram view as the program joins it: the swept graph and its result data, the
        // gram control and SpectrogramResultData on it, the palette handed to the swept colour
        // bar, Activate and ConnectEvents; each frame a sweep and both DrawResults.
        private sealed class GramView
        {
            public GPSAMeasurement Meas;
            public IDataDictionary State;
            public GPSADisplay Display;
            public SweptMeasResultData Swept;
            public GpsaSpectCtl Ctl;
            public SpectrogramResultData Gram;

            public GramView(StoredGramType gramType, Action<IDataDictionary> settings = null, int gramHeight = 200, DataDictionary state = null)
            {
                Meas = new GPSAMeasurement(state ?? GPSAMeasurement.CreateDefaultState());
                State = Meas.DataDictionary;
                State.SafeGet<IEnumParameter>("ViewType").Value = GpsaViewType.SgramFreq;
                settings?.Invoke(State);
                Display = new GPSADisplay { Size = new Size(600, 300) };
                Swept = new SweptMeasResultData(Meas, GpsaViewType.SgramFreq, Display);
                Swept.InitializeEvents();
                Ctl = new GpsaSpectCtl { Size = new Size(600, gramHeight) };
                Gram = new SpectrogramResultData(Meas, Ctl, Display, gramType);
                Gram.PaletteChanged += colors => Display.UpdateLeftColorBarColors(colors);
                Gram.Activate();
                Gram.ConnectEvents();
            }

            public void Sweep(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    Meas.Engine.TakeSweep();
                    Swept.DrawResults();
                    Gram.DrawResults();
                }
            }

            public SpectrumCollection History
            {
                get { return (SpectrumCollection)Meas.Engine.UserTraces[0].Result; }
            }

            public Bitmap Paint(Agilent.SA.Graph.DisplayBase graph)
            {
                var image = new Bitmap(graph.Width, graph.Height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    graph.DrawAll(g);
                }
                return image;
            }

            // Pixel column of a frequency in the gram's grid.
            public int Column(double freq)
            {
                return Ctl.Coordinate.XTransform(freq);
            }
        }

        private static bool Warm(Color c)
        {
            return c.R > 200 && c.B < 60;
        }

        private static bool Cold(Color c)
        {
            return c.B > 200 && c.R < 60;
        }

        [Fact]
        public void WaterfallGrowsOneRowPerSweepColouredByAmplitudeWithTheBarOnTheSweptGraph()
        {
            var view = new GramView(StoredGramType.Spectrogram);
            view.Sweep(5);
            // Slot 0 (the newest sweep) is the swept trace; the gram holds the sweeps before it.
            Assert.Equal(4, view.Gram.DataVector.Scans);
            view.Sweep(1);
            Assert.Equal(5, view.Gram.DataVector.Scans);

            using (Bitmap gram = view.Paint(view.Ctl))
            {
                int bottom = view.Ctl.BottomGridRectangle - 1;
                // Newest rows at the bottom: the -20 dBm tone is red/yellow, the -90 dBm floor blue;
                // rows above the five drawn are still empty.
                Color tone = gram.GetPixel(view.Column(1e9), bottom);
                Assert.True(tone.R > 200 && tone.B < 60, tone.ToString());
                Assert.True(Cold(gram.GetPixel(view.Column(1.004e9), bottom)));
                Assert.Equal(Color.Black.ToArgb(), gram.GetPixel(view.Column(1e9), bottom - 20).ToArgb());
            }
            // The hue map runs from blue at the bottom of the Y range to red at the reference.
            Color[] map = view.Ctl.CMap.Colors;
            Assert.True(Cold(map[0]) && Warm(map[map.Length - 1]));
            using (Bitmap swept = view.Paint(view.Display))
            {
                // The swept graph's colour bar, left of its grid, shows the same map: red at the
                // top, blue at the bottom.
                var grid = view.Display.Graticule;
                Assert.True(Warm(swept.GetPixel(grid.Xorig - 8, grid.Yorig + 10)));
                Assert.True(Cold(swept.GetPixel(grid.Xorig - 8, grid.Yorig + grid.Height - 10)));
            }
        }

        [Fact]
        public void TraceMarkerSelectsAPastScanForTheSweptGraphWithItsTime()
        {
            var view = new GramView(StoredGramType.Spectrogram);
            view.Sweep(10);
            view.State.SafeGet<IIntParameterArray>("TraceMarkers")[0].Value = 6;
            view.Sweep(1);

            // The swept graph shows slot 6 (six sweeps before the newest), not the newest sweep.
            var slot6 = view.History.FindYArrayFromZIndex(6);
            var slot0 = view.History.FindYArrayFromZIndex(0);
            Assert.Equal(slot6[100], view.Display.Traces[0].RawData[100].Y, 6);
            Assert.NotEqual(slot0[100], view.Display.Traces[0].RawData[100].Y);
            // The marker line sits six rows above the newest row (data index 1 at the bottom).
            Assert.Equal(view.Ctl.BottomGridRectangle - 5, view.Ctl.TraceMarkerPosition);
            // Its time is the start time of that sweep, earlier than the newest.
            Assert.Equal(view.History.StartTimeForSlot(6), view.Gram.MarkerTimeQuery);
            Assert.True(view.Gram.MarkerTimeQuery < view.History.StartTimeForSlot(0));
        }

        [Fact]
        public void ZoomPanAndScrollThroughTheirParameters()
        {
            var view = new GramView(StoredGramType.Spectrogram, s => s.SafeGet<IFrequencyParameter>("Frequency Offset").Value = 1e6);
            view.Sweep(120);
            int height = view.Ctl.HeightGridRectangle;
            // The gram's axis, less the offset, starts where the sweep's data do.
            Assert.Equal(view.History.XStart, view.Ctl.Coordinate.XMin, 0);

            // Vertical zoom: data indexes 40 to 70, given as their start times.
            view.State.SafeGet<IDoubleParameterArray>("GramZoomBottom")[0].Value = view.History.StartTimeForSlot(40);
            view.State.SafeGet<IDoubleParameterArray>("GramZoomSlices")[0].Value = view.History.StartTimeForSlot(70);
            view.State.SafeGet<IBooleanParameterArray>("GramZoomMonitorYUi")[0].Value = true;
            // Horizontal zoom: 999 to 1001 MHz.
            view.State.SafeGet<IDoubleParameterArray>("GramZoomLeft")[0].Value = 999e6;
            view.State.SafeGet<IDoubleParameterArray>("GramZoomRight")[0].Value = 1001e6;
            view.State.SafeGet<IBooleanParameterArray>("GramZoomMonitorXUi")[0].Value = true;
            view.Sweep(1);
            Assert.True(view.Gram.IsZoomed);
            Assert.Equal(30, view.Ctl.MaxScans);
            Assert.Equal(40, view.Gram.DisplayBottom);
            Assert.Equal(999e6, view.Ctl.Coordinate.XMin);
            Assert.Equal(1001e6, view.Ctl.Coordinate.XMax);
            Assert.Equal(999e6, view.State.SafeGet<IDoubleParameterArray>("GramZoomLeftUi")[0].Value);

            // Scroll: a zoomed drag moves by the slices it covers, down as well as up.
            int slice = height / 30;
            view.Gram.MoveDataReference(-10 * slice);
            Assert.Equal(30, view.Gram.ZoomBottom);
            view.Gram.MoveDataReference(5 * slice);
            Assert.Equal(35, view.Gram.ZoomBottom);

            // Pan, unzoomed, over a span narrowed since the last sweep (a pan stops at the data's
            // edge): a tenth of the width moves the center by a tenth of the span, the frequency
            // offset staying out of it.
            view.State.SafeGet<IBooleanParameterArray>("GramZoomState")[0].Value = false;
            view.Sweep(1);
            view.State.SafeGet<IFrequencyParameter>("Span").Value = 5e6;
            var center = view.State.SafeGet<IFrequencyParameter>("Center Frequency UI");
            double before = center.Value;
            view.Gram.TranslateX(view.Ctl.WidthGridRectangle / 10.0);
            Assert.Equal(before + 0.5e6, center.Value, 0);
        }

        [Fact]
        public void PauseBlanksAndRefillsAndThemeOrPaletteRecolours()
        {
            var view = new GramView(StoredGramType.Spectrogram);
            view.Sweep(10);
            var newest = (double[])view.Gram.DataVector.DataAtScan2(8);
            var pausing = view.State.SafeGet<IBooleanParameter>("m_isPausing");

            // Pausing (playback on) blanks the gram, then the next draw refills it from history.
            pausing.Value = true;
            view.Meas.Engine.TakeSweep();
            Assert.True(double.IsNaN(((double[])view.Gram.DataVector.DataAtScan(8))[500]));
            view.Gram.DrawResults();
            Assert.Equal(newest, (double[])view.Gram.DataVector.DataAtScan2(8));
            // Resumed, the gram grows again.
            pausing.Value = false;
            view.Sweep(1);
            Assert.Equal(10, view.Gram.DataVector.Scans);

            // A theme change recolours the map and, through the palette, the swept colour bar.
            view.State.SafeGet<IEnumParameter>("Themes").Value = Themes.Mono;
            view.Gram.UpdateColorBar();
            view.Sweep(1);
            Color top = view.Ctl.CMap.Colors[255];
            Assert.True(top.R == top.G && top.G == top.B && top.R > 0);
            using (Bitmap swept = view.Paint(view.Display))
            {
                var grid = view.Display.Graticule;
                Color bar = swept.GetPixel(grid.Xorig - 8, grid.Yorig + 10);
                Assert.True(bar.R == bar.G && bar.G == bar.B && bar.R > 0, bar.ToString());
            }

            // A palette change: reference hue 120 degrees (green), one colour band at 50 %.
            view.State.SafeGet<IEnumParameter>("Themes").Value = Themes.Black;
            view.State.SafeGet<IDoubleParameter>("SpectrogramHue").Value = 120;
            view.State.SafeGet<IIntParameter>("SpectrogramRefHuePosition").Value = 50;
            view.State.SafeGet<IIntParameter>("SpectrogramBottomHuePosition").Value = 50;
            view.Gram.UpdateColorBar();
            view.Sweep(1);
            Color[] map = view.Ctl.CMap.Colors;
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), map[128].ToArgb());
            Assert.Equal(Color.Black.ToArgb(), map[255].ToArgb());
            Assert.Equal(Color.Black.ToArgb(), map[127].ToArgb());
            view.State.SafeGet<IIntParameter>("SpectrogramRefHuePosition").Value = 25;
            view.State.SafeGet<IIntParameter>("SpectrogramBottomHuePosition").Value = 25;
            view.Gram.UpdateColorBar();
            view.Sweep(1);
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), view.Ctl.CMap.Colors[64].ToArgb());
        }

        // A measurement with no pausing parameter is never paused: a span change is drawn.
        [Fact]
        public void SpanChangeIsDrawnForAMeasurementWithoutPausing()
        {
            DataDictionary defaults = GPSAMeasurement.CreateDefaultState();
            var state = new DataDictionary();
            foreach (string key in defaults.Keys)
            {
                if (key != "m_isPausing")
                {
                    state[key] = defaults[key];
                }
            }
            var view = new GramView(StoredGramType.Spectrogram, state: state);
            view.State.SafeGet<IFrequencyParameter>("Span").Value = 5e6;
            view.Gram.DrawResults();
            Assert.Equal(997.5e6, view.Ctl.Coordinate.XMin, 0);
            Assert.Equal(1002.5e6, view.Ctl.Coordinate.XMax, 0);
        }

        [Fact]
        public void PowergramShowsPowerOverTimeOnThePvtAxis()
        {
            var view = new GramView(StoredGramType.Powergram, s =>
            {
                s.SafeGet<IFrequencyParameter>("Span").Value = 0;
                s.SafeGet<IIntParameterArray>("TraceNumberDisplayTraces")[(int)StoredGramType.Powergram].Value = 0;
                s.SafeGet<IDoubleParameter>("PvtXScalePerDiv").Value = 100e-6;
                s.SafeGet<IAmplitudeParameter>("PvtReferenceLevelUI").Value = 0;
            });
            view.Sweep(4);
            Assert.Equal(3, view.Gram.DataVector.Scans);
            // X is the PVT time axis, ten divisions of 100 us; Y the PVT level range.
            Assert.Equal(0.0, view.Ctl.Coordinate.XMin);
            Assert.Equal(1e-3, view.Ctl.Coordinate.XMax, 9);
            Assert.Equal(-100.0, view.Ctl.YMinScale);
            // In zero span at the -20 dBm tone the whole row is warm.
            using (Bitmap gram = view.Paint(view.Ctl))
            {
                int bottom = view.Ctl.BottomGridRectangle - 1;
                Assert.True(Warm(gram.GetPixel(view.Column(0.5e-3), bottom)));
            }
        }

        // Drawing before Activate: the constructor hands the control the hue positions as
        // fractions, as Activate does.
        [Fact]
        public void DrawingBeforeActivateUsesTheHuePositionsAsFractions()
        {
            var meas = new GPSAMeasurement();
            var ctl = new GpsaSpectCtl { Size = new Size(600, 200) };
            var gram = new SpectrogramResultData(meas, ctl, new GPSADisplay { Size = new Size(600, 300) }, StoredGramType.Spectrogram);
            gram.ConnectEvents();
            meas.Engine.TakeSweep();
            gram.DrawResults();
            Assert.Equal(1.0, ctl.RefHuePositionUI);
            Assert.True(Warm(ctl.CMap.Colors[255]));
        }
    }
}
