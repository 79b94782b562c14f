/*
 * A DataGrid column that paints its cell value in bold 12-point Arial, centered horizontally, on
 * the supplied background. Other columns reuse DrawText to draw in their own colors.
 */
namespace Agilent.SA.GPSA
{
    using System.Drawing;
    using System.Windows.Forms;

    public class MkrBaseColumn : DataGridTextBoxColumn
    {
        public MkrBaseColumn()
        {
        }

        /// <summary>
        /// Fills the whole cell first, so a null value leaves a blank cell. The text is centered by
        /// half the leftover width, for example a 60-pixel cell and 20-pixel text start at bounds.X
        /// plus 20, and it is top-aligned.
        /// </summary>
        protected void DrawText(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush)
        {
            g.FillRectangle(backBrush, bounds);
            Font font = new Font("Arial", 12f, FontStyle.Bold);
            if (base.GetColumnValueAtRow(source, rowNum) != null)
            {
                string s = base.GetColumnValueAtRow(source, rowNum).ToString();
                SizeF size = g.MeasureString(s, font);
                float x = bounds.X + ((bounds.Width - size.Width) / 2f);
                g.DrawString(s, font, foreBrush, x, (float) bounds.Y);
            }
            font.Dispose();
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // alignToRight is ignored; every value is centered.
            this.DrawText(g, bounds, source, rowNum, backBrush, foreBrush);
        }
    }
}
