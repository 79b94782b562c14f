/*
 * A DataGrid column that draws per-row text held in this column, right-aligned. When a row's
 * ShowPrefix flag is set, the "(Δ)" marker is drawn at the cell's left edge. Init must run first
 * to size the buffers and flags and to set the marker.
 */
namespace Agilent.SA.GPSA
{
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class MrkTableNumericColumn : DataGridTextBoxColumn
    {
        private StringBuilder[] m_builder;
        private string m_prefix;
        private bool[] m_showPrefix;

        public MrkTableNumericColumn()
        {
        }

        public void Init(int numRows)
        {
            this.m_builder = new StringBuilder[numRows];
            this.m_showPrefix = new bool[numRows];
            for (int i = 0; i < numRows; i++)
            {
                this.m_builder[i] = new StringBuilder("");
                this.m_showPrefix[i] = false;
            }
            // The prefix is set here, so a non-empty prefix depends on Init having run.
            this.m_prefix = "(Δ)";
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // The background is filled even when the row has no text, so stale drawing is cleared.
            g.FillRectangle(backBrush, bounds);
            if (this.m_builder[rowNum].Length > 0)
            {
                Font font = new Font("Arial", 12f, FontStyle.Bold);
                SizeF size = g.MeasureString(this.m_builder[rowNum].ToString(), font);
                // Right-aligned: the text ends at the cell's right edge.
                float x = (bounds.X + bounds.Width) - size.Width;
                if ((this.m_prefix.Length > 0) && this.m_showPrefix[rowNum])
                {
                    // The prefix is drawn one pixel in from the left edge, and only for rows whose
                    // value text is non-empty.
                    g.DrawString(this.m_prefix, font, foreBrush, (float) (bounds.X + 1), (float) bounds.Y);
                }
                g.DrawString(this.m_builder[rowNum].ToString(), font, foreBrush, x, (float) bounds.Y);
                font.Dispose();
            }
        }

        public void SetText(string newText, int index)
        {
            this.m_builder[index].Remove(0, this.m_builder[index].Length);
            this.m_builder[index].Append(newText);
        }

        /// <summary>
        /// Returns the array itself, so callers switch a row's prefix by writing its element
        /// directly; the change shows on the next paint.
        /// </summary>
        public bool[] ShowPrefix
        {
            get
            {
                return this.m_showPrefix;
            }
        }
    }
}
