using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// One marker of a graph: a diamond at its X and Y with its number, and optionally its band
    /// width, a hat (continuous peak) and crosshair lines.
    /// </summary>
    public class MarkerItem
    {
        /// <summary>Creates a marker that is off.</summary>
        public MarkerItem(int number)
        {
            Number = number;
            Mode = MarkerMode.Off;
        }

        /// <summary>How the marker is drawn.</summary>
        public MarkerMode Mode { get; set; }

        /// <summary>Number shown beside the marker.</summary>
        public int Number { get; set; }

        /// <summary>Number of the reference marker of a delta marker.</summary>
        public int RefNumber { get; set; }

        /// <summary>X in data units.</summary>
        public double X { get; set; }

        /// <summary>Y in data units.</summary>
        public double Y { get; set; }

        /// <summary>Band width around X, in X units.</summary>
        public double Width { get; set; }

        /// <summary>Whether the band width is drawn.</summary>
        public bool WidthVisible { get; set; }

        /// <summary>Whether the band edges run the full grid height.</summary>
        public bool WingFullHeight { get; set; }

        /// <summary>Whether a bar is drawn over the marker.</summary>
        public bool WithHat { get; set; }

        /// <summary>The trace the marker sits on.</summary>
        public BasicTrace TraceData { get; set; }

        /// <summary>Whether a horizontal line runs through the marker.</summary>
        public bool DrawHLine { get; set; }

        /// <summary>Whether a vertical line runs through the marker.</summary>
        public bool DrawVLine { get; set; }

        /// <summary>The text beside the marker: its number, with the reference for a delta marker.</summary>
        public string Text
        {
            get
            {
                if (Mode == MarkerMode.Delta || Mode == MarkerMode.DeltaOff)
                {
                    return Number + "Δ" + RefNumber;
                }
                return Mode == MarkerMode.Ref ? Number + "R" : Number.ToString();
            }
        }

        /// <summary>
        /// Draws the marker when it is on, filled when selected.
        /// </summary>
        public void Draw(CoordMap m, Graphics g, Color color, Font font, bool selected)
        {
            if (Mode == MarkerMode.Off || double.IsNaN(Y))
            {
                return;
            }
            int x = m.XTransform(X);
            int y = m.YTransform(Y);
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
            {
                if (DrawHLine)
                {
                    g.DrawLine(pen, m.HorzIntRange.RangeBegin, y, m.HorzIntRange.RangeEnd, y);
                }
                if (DrawVLine)
                {
                    g.DrawLine(pen, x, m.VertIntRange.RangeBegin, x, m.VertIntRange.RangeEnd);
                }
                if (WidthVisible)
                {
                    int left = m.XTransform(X - Width / 2);
                    int right = m.XTransform(X + Width / 2);
                    int top = WingFullHeight ? m.VertIntRange.RangeBegin : y - 20;
                    int bottom = WingFullHeight ? m.VertIntRange.RangeEnd : y + 20;
                    g.DrawLine(pen, left, top, left, bottom);
                    g.DrawLine(pen, right, top, right, bottom);
                }
                Point[] diamond = { new Point(x, y - 6), new Point(x + 5, y), new Point(x, y + 6), new Point(x - 5, y) };
                if (selected)
                {
                    g.FillPolygon(brush, diamond);
                }
                else
                {
                    g.DrawPolygon(pen, diamond);
                }
                if (WithHat)
                {
                    g.DrawLine(pen, x - 5, y - 9, x + 5, y - 9);
                }
                g.DrawString(Text, font, brush, x + 5, y - 20);
            }
        }
    }
}
