/*
 * Checks that the marker, peak and correction table grids draw their rows and cell texts. Show
 * hosts a grid on a form with the given column styles and draws it into a bitmap. Count then
 * tallies pixels of one colour, or dark pixels, inside a cell's bounds. TextPixels gives a
 * reference dark-pixel count for a string drawn on its own. Each section also checks cell values
 * through the grid's indexer before checking the drawing.
 */
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.GPSA;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class TableGridTests
    {
        private static string Hz(double value)
        {
            // The engineering format picks the unit prefix, as the correction section shows:
            // Hz(201e6) is expected to read "201.0 MHz".
            return string.Format(EngineeringFormatProvider.Instance, "{0:A4}Hz", value);
        }

        // Shows the grid on a form and draws it; the caller looks at the cells of the drawing.
        private static Bitmap Show(DataGrid grid, params DataGridColumnStyle[] columns)
        {
            // The style's MappingName must equal the table name for the grid to use these column
            // styles; the cast throws if the data source is not a DataTable.
            var style = new DataGridTableStyle { MappingName = ((System.Data.DataTable)grid.DataSource).TableName };
            style.GridColumnStyles.AddRange(columns);
            grid.TableStyles.Add(style);
            // A fixed size keeps cell bounds the same on each run, and the form's client area
            // matches it so no part of the grid is clipped.
            grid.Size = new Size(760, 420);
            using (var form = new Form { ClientSize = grid.Size })
            {
                form.Controls.Add(grid);
                form.Show();
                // Pumping messages lets the shown grid finish layout and painting before it is
                // copied into the bitmap.
                Application.DoEvents();
                // The form is disposed when the using block ends, but the bitmap is returned and
                // the caller must dispose it.
                var bitmap = new Bitmap(grid.Width, grid.Height);
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                return bitmap;
            }
        }

        // Pixels of a cell (or of its first `width` pixels) that are of a colour, or dark when none is given.
        private static int Count(Bitmap bmp, Rectangle cell, Color? color = null, int width = int.MaxValue)
        {
            int n = 0;
            // Only the first min(width, cell.Width) columns are scanned, so with width 30 on a
            // 160-pixel cell just x = Left to Left + 29 are read; the default scans the whole
            // cell.
            for (int x = cell.Left; x < cell.Left + System.Math.Min(width, cell.Width); x++)
            {
                for (int y = cell.Top; y < cell.Bottom; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // A given colour must match exactly, alpha included, through ToArgb; without
                    // one, any pixel with brightness below 0.4 counts.
                    n += (color.HasValue ? c.ToArgb() == color.Value.ToArgb() : c.GetBrightness() < 0.4f) ? 1 : 0;
                }
            }
            return n;
        }

        private static int TextPixels(string text)
        {
            using (var bmp = new Bitmap(200, 30))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font("Arial", 12f, FontStyle.Bold))
            {
                // On a white background, the dark-pixel count is made up only of the text's
                // strokes.
                g.Clear(Color.White);
                g.DrawString(text, font, Brushes.Black, 5f, 2f);
                return Count(bmp, new Rectangle(0, 0, 200, 30));
            }
        }

        [Fact]
        public void EachGridOnAFormShowsItsRowsAndTexts()
        {
            // Marker table: marker 2 highlighted, markers 1 to 3 on traces 1 to 3, marker 2 a delta.
            var marker = new MarkerTableDataGrid();
            // Marker 2 is selected, so the test expects the yellow fill in row 1 and none in row
            // 0.
            var num = new MrkTableNumColumn { MappingName = "MKR", Width = 40, SelectNum = 2, SelectColor = Color.Yellow };
            var trc = new MrkTableTraceColumn { MappingName = "TRC", Width = 40 };
            var x = new MrkTableNumericColumn { MappingName = "X", Width = 160 };
            var y = new MrkTableNumericColumn { MappingName = "Y", Width = 140 };
            var func = new MrkTableFuncColumn { MappingName = "FUNCTION VALUE", Width = 150 };
            // Each column is sized for 12 rows, the row count the marker grid is expected to hold
            // (marker[11, 0] is 12).
            trc.Init(12);
            x.Init(12);
            y.Init(12);
            func.Init(12);
            Color[] colors = { Color.Gold, Color.DeepSkyBlue, Color.Magenta };
            for (int i = 0; i < 3; i++)
            {
                marker.MarkerTable.Rows[i]["TRC"] = i + 1;
                // Row i gets trace number i + 1 and its own text colour, which the trace cell in
                // column 2 must then show.
                trc.TraceNum[i] = i + 1;
                trc.TextColors[i] = colors[i];
                x.SetText(Hz(1.5e9 + i * 1e6), i);
                y.SetText("-20.00 dBm", i);
            }
            // With the prefix on only for row 1, the first 30 pixels of the X cell are dark in row
            // 1 and blank in row 0.
            x.ShowPrefix[1] = true;
            func.SetText("-150.2 dBm/Hz", 0);
            // Column indices follow this order: 0 MKR, 1 MODE, 2 TRC, 3 X, 4 Y, 5 FUNCTION VALUE.
            using (Bitmap bmp = Show(marker, num, new MkrBaseColumn { MappingName = "MODE" }, trc, x, y, func))
            {
                Assert.Equal(12, marker[11, 0]);
                Assert.Equal(0, Count(bmp, marker.GetCellBounds(0, 0), Color.Yellow));
                Assert.True(Count(bmp, marker.GetCellBounds(1, 0), Color.Yellow) > 100);
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(Count(bmp, marker.GetCellBounds(i, 2), colors[i]) > 10);
                }
                Assert.Equal(0, Count(bmp, marker.GetCellBounds(0, 3), null, 30));
                Assert.True(Count(bmp, marker.GetCellBounds(1, 3), null, 30) > 20);
                Assert.True(Count(bmp, marker.GetCellBounds(2, 3)) > 50);
                // Row 3 was given no X text, so its cell has no dark pixels.
                Assert.Equal(0, Count(bmp, marker.GetCellBounds(3, 3)));
                // The right-aligned text is drawn whole, not cut at the cell's edge.
                Assert.True(Count(bmp, marker.GetCellBounds(0, 4)) >= TextPixels("-20.00 dBm") * 97 / 100);
                Assert.True(Count(bmp, marker.GetCellBounds(0, 5)) > 50);
                // A function cell with no text stays empty.
                Assert.Equal(0, Count(bmp, marker.GetCellBounds(1, 5)));
            }

            // Peak table: all 20 rows filled.
            var peak = new PkTableDataGrid();
            var freq = new PkTableFreqColumn { Width = 150 };
            var ampl = new PkTableAmplColumn { Width = 120 };
            // Both columns are sized to the grid's MaxRows, which the test expects to be 20.
            freq.Init(peak.MaxRows);
            ampl.Init(peak.MaxRows);
            for (int i = 0; i < peak.MaxRows; i++)
            {
                freq.SetText(Hz(1e9 + i * 2.5e6), i);
                // Row i gets -(10 + i) dBm, so row 19 reads "-29.00 dBm".
                ampl.SetText((-10.0 - i).ToString("F2") + " dBm", i);
            }
            using (Bitmap bmp = Show(peak, new PkTablePkNumColumn(), freq, ampl))
            {
                Assert.Equal(20, peak[19, 0]);
                Rectangle last = peak.GetCellBounds(19, 0);
                // The last row's number cell must show both the (221, 221, 221) fill and dark
                // digits.
                Assert.True(Count(bmp, last, Color.FromArgb(221, 221, 221)) > 100);
                Assert.True(Count(bmp, last) > 10);
                Assert.True(Count(bmp, peak.GetCellBounds(19, 1)) > 50);
                Assert.True(Count(bmp, peak.GetCellBounds(19, 2)) > 50);
            }

            // Correction table: 201 rows of frequency and correction.
            var correction = new CorrectionTableDataGrid();
            for (int i = 0; i < 201; i++)
            {
                // Row i holds (i + 1) MHz and -0.5·i dB, so row 200 reads "201.0 MHz" and "-100.00
                // dB".
                correction.CorrectionTable.Rows[i]["Frequency"] = Hz(1e6 * (i + 1));
                correction.CorrectionTable.Rows[i]["Correction"] = (-0.5 * i).ToString("F2") + " dB";
            }
            using (Bitmap bmp = Show(correction, new CorrectionTableFreqColumn(), new CorrectionTableAmplColumn()))
            {
                Assert.Equal("201.0 MHz", correction[200, 0]);
                Assert.Equal("-100.00 dB", correction[200, 1]);
                Assert.True(Count(bmp, correction.GetCellBounds(1, 0)) > 50);
                Assert.True(Count(bmp, correction.GetCellBounds(1, 1)) > 30);
            }
        }
    }
}
