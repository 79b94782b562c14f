using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Agilent.SA.Measurements.Rtsa;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class RtsaDensityTests
    {
        private const int Columns = 40;
        private const int Rows = 20;
        private const int Scale = 1;
        private static readonly Color Background = Color.FromArgb(10, 20, 30);

        private static DataDictionary State()
        {
            var data = new DataDictionary();
            data.Add(new DoubleParameter { Key = "HistogramHuePosition", Value = 100.0 });
            data.Add(new DoubleParameter { Key = "HistogramBottomHuePosition", Value = 0.0 });
            data.Add(new DoubleParameter { Key = "HistogramWeight", Value = 0.0 });
            data.Add(new DoubleParameter { Key = "Persistence", Value = 1.0 });
            data.Add(new BooleanParameter { Key = "MaxPersistence", Value = false });
            data.Add(new EnumParameter { Key = "RtsaColorPalette", Value = RtsaColorPalette.Cool });
            data.Add(new EnumParameter { Key = "Themes", Value = Themes.NormalDark });
            data.Add(new BooleanParameter { Key = "DensityResultState", Value = true });
            return data;
        }

        // A -80 dBm floor with a tone in column toneColumn at toneDbm; rows are 5 dB below 0 dBm.
        private static void Sweep(RtsaResults results, int toneColumn, double toneDbm)
        {
            double[] trace = new double[Columns];
            for (int i = 0; i < Columns; i++)
            {
                trace[i] = i == toneColumn ? toneDbm : -80.0;
            }
            results.Accumulate(trace, 0.0, 5.0, 0.1, 1.0);
        }

        private static Bitmap Render(HistogramRenderer renderer)
        {
            var picture = new Bitmap(Columns * Scale, Rows * Scale);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Background);
                renderer.DrawHistogram(g, new Rectangle(0, 0, picture.Width, picture.Height));
            }
            return picture;
        }

        // Row 0 is the lowest amplitude and is drawn at the bottom.
        private static Color Cell(Bitmap picture, int column, int row)
        {
            return picture.GetPixel(column * Scale + Scale / 2, (Rows - 1 - row) * Scale + Scale / 2);
        }

        private static RtsaResults TonesResults()
        {
            var results = new RtsaResults(Columns, Rows);
            // Column 20: three sweeps at -20 dBm (row 16), one at -30 dBm (row 14); the floor
            // is row 4. Then the tone moves to column 30 for three sweeps.
            Sweep(results, 20, -20.0);
            Sweep(results, 20, -20.0);
            Sweep(results, 20, -30.0);
            Sweep(results, 20, -20.0);
            for (int i = 0; i < 3; i++)
            {
                Sweep(results, 30, -20.0);
            }
            return results;
        }

        [Fact]
        public void DensityPictureShowsTracePointsWithPersistenceWeightHueAndPalette()
        {
            DataDictionary state = State();
            var renderer = new HistogramRenderer { ResultData = TonesResults() };
            var bridge = new HistogramRendererStateBridge(state, renderer);
            int repaints = 0;
            bridge.RepaintRequest += (s, e) => repaints++;
            bridge.ConnectEvents();

            Bitmap picture = Render(renderer);
            Color floor = Cell(picture, 5, 4);
            Color newTone = Cell(picture, 30, 16);
            Color oldTone = Cell(picture, 20, 16);
            // Where no trace point fell the background shows through.
            Assert.Equal(Background.ToArgb(), Cell(picture, 5, 10).ToArgb());
            Assert.Equal(Background.ToArgb(), Cell(picture, 30, 14).ToArgb());
            // Density 1 takes the top of the cool palette (blue); three sevenths, also hit in the
            // last sweep, a lower entry at full brightness.
            Assert.True(floor.B == 255 && floor.R < 50, floor.ToString());
            Assert.Equal(255, newTone.B);
            Assert.True(newTone.G > floor.G + 20, newTone.ToString());
            // Hit 0.3 s ago of a 1 s persistence: the same hue, dimmer.
            Assert.True(oldTone.B < floor.B * 0.8 && oldTone.B > floor.B * 0.5, oldTone.ToString());

            // After more than the persistence time without a hit the cell fades out.
            for (int i = 0; i < 8; i++)
            {
                Sweep(renderer.ResultData, 30, -20.0);
            }
            picture = Render(renderer);
            Assert.Equal(Background.ToArgb(), Cell(picture, 20, 16).ToArgb());
            Assert.Equal(floor.ToArgb(), Cell(picture, 5, 4).ToArgb());

            // A fresh set of sweeps for the state changes.
            renderer.ResultData = TonesResults();
            picture = Render(renderer);
            Color before = Cell(picture, 30, 16);

            state.SafeGet<IDoubleParameter>("HistogramWeight").Value = -100.0;
            picture = Render(renderer);
            Color weighted = Cell(picture, 30, 16);
            Assert.NotEqual(before.ToArgb(), weighted.ToArgb());
            Assert.Equal(floor.ToArgb(), Cell(picture, 5, 4).ToArgb());

            state.SafeGet<IDoubleParameter>("HistogramHuePosition").Value = 20.0;
            picture = Render(renderer);
            // Three sevenths are above the top hue position of 20 %: the top colour.
            Assert.Equal(floor.ToArgb(), Cell(picture, 30, 16).ToArgb());

            state.SafeGet<IEnumParameter>("RtsaColorPalette").Value = RtsaColorPalette.Hot;
            picture = Render(renderer);
            Color hot = Cell(picture, 5, 4);
            Assert.True(hot.R > 200 && hot.B < 50, hot.ToString());

            // A theme set under the spectrogram's name reaches the palette: mono is the grey scale.
            state.SafeGet<IEnumParameter>("Themes").Value = Themes.Mono;
            picture = Render(renderer);
            Color gray = Cell(picture, 5, 4);
            Assert.True(gray.R > 200 && gray.R == gray.G && gray.G == gray.B, gray.ToString());
            Assert.Equal(Background.ToArgb(), Cell(picture, 5, 10).ToArgb());
            Assert.Equal(4, repaints);
        }

        [Fact]
        public void TopHuePositionZeroGivesEveryDensityTheTopColour()
        {
            DataDictionary state = State();
            state.SafeGet<IDoubleParameter>("HistogramHuePosition").Value = 0.0;
            var renderer = new HistogramRenderer { ResultData = TonesResults() };
            new HistogramRendererStateBridge(state, renderer).ConnectEvents();

            Bitmap picture = Render(renderer);
            Assert.Equal(Color.Blue.ToArgb(), Cell(picture, 5, 4).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), Cell(picture, 30, 16).ToArgb());
            Assert.Equal(Background.ToArgb(), Cell(picture, 5, 10).ToArgb());
        }

        [Fact]
        public void BitmapAfterCompactConvertsAsBefore()
        {
            RtsaHistogram histogram = TonesResults().Histogram;
            VersionedPalette palette = new HistogramPalette().Palette;
            var bitmap = new HistogramBitmap();
            int[] first = new int[Columns * Rows];
            int[] second = new int[Columns * Rows];
            GCHandle firstHandle = GCHandle.Alloc(first, GCHandleType.Pinned);
            GCHandle secondHandle = GCHandle.Alloc(second, GCHandleType.Pinned);
            try
            {
                bitmap.SetPalette(palette, Color.Black);
                bitmap.ConvertToBitmap(histogram, firstHandle.AddrOfPinnedObject(), first.Length, 1.0f, 1.0f, 0.0f, 1.0f);
                bitmap.Compact();
                // The renderer hands the palette over again before every conversion.
                bitmap.SetPalette(palette, Color.Black);
                bitmap.ConvertToBitmap(histogram, secondHandle.AddrOfPinnedObject(), second.Length, 1.0f, 1.0f, 0.0f, 1.0f);
            }
            finally
            {
                firstHandle.Free();
                secondHandle.Free();
            }
            Assert.Equal(first, second);
        }
    }
}
