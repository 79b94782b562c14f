using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The N dB points of one marker: the reference point and the left and right points N dB
    /// down, joined by a bar, with two label texts.
    /// </summary>
    public class NdBPointItem
    {
        private TextDisplay m_label1 = new TextDisplay("", "");
        private TextDisplay m_label2 = new TextDisplay("", "");

        /// <summary>Whether the points are drawn.</summary>
        public bool Visible { get; set; }

        /// <summary>Whether the points were found.</summary>
        public bool Valid { get; set; }

        /// <summary>The marker's point.</summary>
        public PointDStr Reference { get; set; }

        /// <summary>The point N dB down on the left.</summary>
        public PointDStr Left { get; set; }

        /// <summary>The point N dB down on the right.</summary>
        public PointDStr Right { get; set; }

        /// <summary>The trace the points lie on.</summary>
        public BasicTrace TraceData { get; set; }

        /// <summary>First label (the N dB setting).</summary>
        public TextDisplay Label1
        {
            get { return m_label1; }
        }

        /// <summary>Second label (the bandwidth found).</summary>
        public TextDisplay Label2
        {
            get { return m_label2; }
        }

        /// <summary>
        /// Draws the bar between the left and right points, with end ticks and the labels above
        /// the reference point.
        /// </summary>
        public void Draw(CoordMap m, Graphics g, Color color, Font font)
        {
            if (!Visible || !Valid)
            {
                return;
            }
            PointF left = m.TransformStr(Left);
            PointF right = m.TransformStr(Right);
            PointF reference = m.TransformStr(Reference);
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawLine(pen, left, right);
                g.DrawLine(pen, left.X, left.Y - 5, left.X, left.Y + 5);
                g.DrawLine(pen, right.X, right.Y - 5, right.X, right.Y + 5);
                string text = (m_label1.FormatedString + " " + m_label2.FormatedString).Trim();
                g.DrawString(text, font, brush, reference.X + 8, reference.Y - 34);
            }
        }
    }
}
