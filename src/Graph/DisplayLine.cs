using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A line across the graticule at a data value, with a label.
    /// </summary>
    public abstract class DisplayLine
    {
        private TextDisplay m_label = new TextDisplay("", "");

        /// <summary>Creates a hidden line whose label shows only the text its owner gives it.</summary>
        protected DisplayLine()
        {
            LineColor = Color.White;
            LineWidth = 1.0f;
            m_label.UseExternalFormat = true;
        }

        /// <summary>Label of the line.</summary>
        public TextDisplay Label
        {
            get { return m_label; }
        }

        /// <summary>Data value the line is drawn at.</summary>
        public double Value { get; set; }

        /// <summary>Whether the line is drawn.</summary>
        public bool Visible { get; set; }

        /// <summary>Colour of the line and its label.</summary>
        public Color LineColor { get; set; }

        /// <summary>Width of the line.</summary>
        public float LineWidth { get; set; }

        /// <summary>
        /// Draws the line when visible, with its label when annotation is on. A label position
        /// of -1 puts the label at its default place.
        /// </summary>
        public void Draw(CoordMap map, Graphics g, bool annotationOn, int labelPosition)
        {
            if (!Visible)
            {
                return;
            }
            using (Pen pen = new Pen(LineColor, LineWidth))
            using (Brush brush = new SolidBrush(Color.FromArgb(255, LineColor)))
            using (Font font = new Font("Arial", 8f))
            {
                PointF labelAt = DrawLine(map, g, pen, labelPosition);
                if (annotationOn && m_label.Visible)
                {
                    g.DrawString(m_label.FormatedString, font, brush, labelAt);
                }
            }
        }

        /// <summary>
        /// Draws the line and returns where its label goes.
        /// </summary>
        protected abstract PointF DrawLine(CoordMap map, Graphics g, Pen pen, int labelPosition);
    }
}
