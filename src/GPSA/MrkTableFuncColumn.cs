/*
 * A DataGrid column that draws a per-row text overlay on top of the normal cell. The overlay is
 * held in this column rather than the bound table. Init must size the per-row buffers before any
 * Paint or SetText, and SetText replaces one row's overlay.
 */
namespace Agilent.SA.GPSA
{
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class MrkTableFuncColumn : DataGridTextBoxColumn
    {
        private StringBuilder[] m_builder;

        public MrkTableFuncColumn()
        {
            // An empty NullText keeps DBNull cells blank, so only the overlay shows for rows with
            // no value.
            this.NullText = "";
        }

        public void Init(int numRows)
        {
            this.m_builder = new StringBuilder[numRows];
            for (int i = 0; i < numRows; i++)
            {
                this.m_builder[i] = new StringBuilder("");
            }
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // The base cell is painted first, so the overlay is drawn over it; rows with empty
            // overlays show only the base cell.
            base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            if (this.m_builder[rowNum].Length > 0)
            {
                Font font = new Font("Arial", 12f, FontStyle.Regular);
                SizeF size = g.MeasureString(this.m_builder[rowNum].ToString(), font);
                float x = bounds.X + ((bounds.Width - size.Width) / 2f);
                // The overlay is centered and then nudged 3 pixels right.
                g.DrawString(this.m_builder[rowNum].ToString(), font, foreBrush, x + 3f, (float) bounds.Y);
                font.Dispose();
            }
        }

        /// <summary>
        /// The row's buffer is cleared and refilled in place, and the change appears on the next
        /// paint; index must be below the count given to Init.
        /// </summary>
        public void SetText(string newText, int index)
        {
            this.m_builder[index].Remove(0, this.m_builder[index].Length);
            this.m_builder[index].Append(newText);
        }
    }
}
