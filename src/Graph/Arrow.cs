using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A vertical double-headed arrow between two pixel rows.
    /// </summary>
    public class Arrow
    {
        /// <summary>Creates an arrow that is off.</summary>
        public Arrow()
        {
            SymColor = Color.White;
        }

        /// <summary>Whether the arrow is drawn.</summary>
        public bool On { get; set; }

        /// <summary>Colour of the arrow.</summary>
        public Color SymColor { get; set; }

        /// <summary>
        /// Draws the arrow at column x from yTop to yBottom, heads at both ends.
        /// </summary>
        public void DrawSymbol(Graphics g, int x, int yTop, int yBottom)
        {
            if (!On)
            {
                return;
            }
            int head = yBottom >= yTop ? 4 : -4;
            using (Pen pen = new Pen(SymColor))
            using (Brush brush = new SolidBrush(SymColor))
            {
                g.DrawLine(pen, x, yTop, x, yBottom);
                g.FillPolygon(brush, new Point[] { new Point(x, yTop), new Point(x - 3, yTop + head), new Point(x + 3, yTop + head) });
                g.FillPolygon(brush, new Point[] { new Point(x, yBottom), new Point(x - 3, yBottom - head), new Point(x + 3, yBottom - head) });
            }
        }
    }
}
