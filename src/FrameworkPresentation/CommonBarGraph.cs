using System.Drawing;
using Agilent.SA.Graph;

namespace Agilent.SA.FrameworkPresentation
{
    /// <summary>
    /// A band over the graticule: centred at BarMiddleX, BarWidth wide, from the level BarPower
    /// down to the bottom, with an optional centre line and a width text.
    /// </summary>
    public class CommonBarGraph
    {
        private TextDisplay m_valueText = new TextDisplay("", "Hz");
        private bool m_annotations = true;

        /// <summary>Creates a visible band.</summary>
        public CommonBarGraph()
        {
            Visible = true;
            BarVisible = true;
            BarColor = Color.FromArgb(60, Color.Blue);
            LineColor = Color.Blue;
        }

        /// <summary>Whether the band is drawn.</summary>
        public bool Visible { get; set; }

        /// <summary>Text of the band width.</summary>
        public TextDisplay ValueText
        {
            get { return m_valueText; }
        }

        /// <summary>Whether arrows mark the band edges.</summary>
        public bool ArrowVisible { get; set; }

        /// <summary>Whether a line marks the band centre.</summary>
        public bool CenterBarVisible { get; set; }

        /// <summary>Whether the band outline is drawn.</summary>
        public bool BarVisible { get; set; }

        /// <summary>Whether the band is filled.</summary>
        public bool BarFillVisible { get; set; }

        /// <summary>Fill colour.</summary>
        public Color BarColor { get; set; }

        /// <summary>Outline colour.</summary>
        public Color LineColor { get; set; }

        /// <summary>Centre of the band in X units.</summary>
        public double BarMiddleX { get; set; }

        /// <summary>Width of the band in X units.</summary>
        public double BarWidth { get; set; }

        /// <summary>Top of the band in Y units.</summary>
        public double BarPower { get; set; }

        /// <summary>Shows the band's texts.</summary>
        public void EnableAllBarAnnotations()
        {
            m_annotations = true;
        }

        /// <summary>Hides the band's texts.</summary>
        public void DisableAllBarAnnotations()
        {
            m_annotations = false;
        }

        /// <summary>
        /// Draws the band on the graticule of a coordinate map.
        /// </summary>
        public void Draw(Graphics g, CoordMap map)
        {
            if (!Visible)
            {
                return;
            }
            int left = map.XTransform(BarMiddleX - BarWidth / 2);
            int right = map.XTransform(BarMiddleX + BarWidth / 2);
            int top = System.Math.Max(map.VertIntRange.RangeBegin, map.YTransform(BarPower));
            int bottom = map.VertIntRange.RangeEnd;
            Rectangle band = new Rectangle(left, top, System.Math.Max(1, right - left), System.Math.Max(1, bottom - top));
            using (Brush fill = new SolidBrush(BarColor))
            using (Pen pen = new Pen(LineColor))
            {
                if (BarFillVisible || BarVisible)
                {
                    g.FillRectangle(fill, band);
                }
                if (BarVisible)
                {
                    g.DrawRectangle(pen, band);
                }
                if (CenterBarVisible)
                {
                    int mid = map.XTransform(BarMiddleX);
                    g.DrawLine(pen, mid, top, mid, bottom);
                }
                if (ArrowVisible)
                {
                    Arrow arrow = new Arrow();
                    arrow.On = true;
                    arrow.SymColor = LineColor;
                    arrow.DrawSymbol(g, left, top, bottom);
                    arrow.DrawSymbol(g, right, top, bottom);
                }
                if (m_annotations && m_valueText.Visible)
                {
                    m_valueText.Value = BarWidth;
                    m_valueText.X = left + 2;
                    m_valueText.Y = top + 2;
                    using (Font font = new Font("Arial", 8f))
                    using (Brush text = new SolidBrush(LineColor))
                    {
                        m_valueText.DrawString(g, font, text, true);
                    }
                }
            }
        }
    }
}
