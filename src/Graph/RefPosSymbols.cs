using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// Triangles at both sides of the graticule marking the division that holds the reference level.
    /// </summary>
    public class RefPosSymbols
    {
        /// <summary>Whether the triangles are drawn.</summary>
        public bool On { get; set; }

        /// <summary>Division of the reference level, counted from the bottom.</summary>
        public int RefPosition { get; set; }

        /// <summary>Draws the triangles on a grid.</summary>
        public void Draw(Graphics g, Graticule grid, Color color)
        {
            if (!On)
            {
                return;
            }
            int y = grid.Yorig + grid.Height - RefPosition * grid.Height / grid.YDivision;
            int left = grid.Xorig;
            int right = grid.Xorig + grid.Width;
            using (Brush brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, new Point[] { new Point(left - 7, y - 4), new Point(left - 1, y), new Point(left - 7, y + 4) });
                g.FillPolygon(brush, new Point[] { new Point(right + 7, y - 4), new Point(right + 1, y), new Point(right + 7, y + 4) });
            }
        }
    }
}
