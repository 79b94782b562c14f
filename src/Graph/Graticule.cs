using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The grid of a graph: a 10 by 10 grid inside margins, with Y side labels at each
    /// horizontal line and the scale texts left of the grid.
    /// </summary>
    public class Graticule
    {
        private TextDisplay[] m_ySide;

        /// <summary>Creates the grid with its side labels.</summary>
        public Graticule()
        {
            XMarginLeft = 64;
            XMarginRight = 12;
            YMarginTop = 44;
            YMarginBottom = 48;
            YDivision = 10;
            XDivision = 10;
            LogLinYPos = 18;
            ShowAnnot = ShowScalePDiv = ShowYScaleType = ShowYTopAnnot = ShowYBottomAnnot = true;
            CurrentColor = Color.FromArgb(96, 96, 96);
            m_ySide = new TextDisplay[YDivision + 1];
            for (int i = 0; i < m_ySide.Length; i++)
            {
                m_ySide[i] = new TextDisplay("", "");
                m_ySide[i].FormatType = "F1";
            }
        }

        /// <summary>Pixels left of the grid.</summary>
        public int XMarginLeft { get; set; }

        /// <summary>Pixels right of the grid.</summary>
        public int XMarginRight { get; set; }

        /// <summary>Pixels above the grid.</summary>
        public int YMarginTop { get; set; }

        /// <summary>Pixels below the grid.</summary>
        public int YMarginBottom { get; set; }

        /// <summary>Left pixel of the grid.</summary>
        public int Xorig { get; set; }

        /// <summary>Top pixel of the grid.</summary>
        public int Yorig { get; set; }

        /// <summary>Width of the grid in pixels.</summary>
        public int Width { get; set; }

        /// <summary>Height of the grid in pixels.</summary>
        public int Height { get; set; }

        /// <summary>Number of vertical divisions.</summary>
        public int YDivision { get; set; }

        /// <summary>Number of horizontal divisions.</summary>
        public int XDivision { get; set; }

        /// <summary>Row of the "Log"/"Lin" text, below the grid top.</summary>
        public int LogLinYPos { get; set; }

        /// <summary>Labels of the horizontal grid lines, top first.</summary>
        public TextDisplay[] YSideAnnotation
        {
            get { return m_ySide; }
        }

        /// <summary>Colour of the grid lines.</summary>
        public Color CurrentColor { get; set; }

        /// <summary>Whether the side and scale texts are drawn.</summary>
        public bool ShowAnnot { get; set; }

        /// <summary>Whether the scale per division text is drawn.</summary>
        public bool ShowScalePDiv { get; set; }

        /// <summary>Whether the "Log"/"Lin" text is drawn.</summary>
        public bool ShowYScaleType { get; set; }

        /// <summary>Whether the top side label is drawn.</summary>
        public bool ShowYTopAnnot { get; set; }

        /// <summary>Whether the bottom side label is drawn.</summary>
        public bool ShowYBottomAnnot { get; set; }

        /// <summary>Whether a spectrogram colour bar sits left of the grid.</summary>
        public bool SpectrogramOn { get; set; }

        /// <summary>Whether a histogram colour bar sits right of the grid.</summary>
        public bool HistogramOn { get; set; }

        /// <summary>The grid rectangle.</summary>
        public Rectangle DrawArea
        {
            get { return new Rectangle(Xorig, Yorig, Width, Height); }
        }

        /// <summary>
        /// Places the grid inside the margins of a client area.
        /// </summary>
        public void Layout(Size client)
        {
            Xorig = XMarginLeft;
            Yorig = YMarginTop;
            Width = System.Math.Max(1, client.Width - XMarginLeft - XMarginRight);
            Height = System.Math.Max(1, client.Height - YMarginTop - YMarginBottom);
        }

        /// <summary>
        /// Draws the grid lines and the border.
        /// </summary>
        public void Draw(Graphics g)
        {
            using (Pen pen = new Pen(CurrentColor))
            {
                for (int i = 1; i < XDivision; i++)
                {
                    int x = Xorig + i * Width / XDivision;
                    g.DrawLine(pen, x, Yorig, x, Yorig + Height);
                }
                for (int i = 1; i < YDivision; i++)
                {
                    int y = Yorig + i * Height / YDivision;
                    g.DrawLine(pen, Xorig, y, Xorig + Width, y);
                }
                g.DrawRectangle(pen, Xorig, Yorig, Width, Height);
            }
        }
    }
}
