/*
 * A DataGrid column that ignores its bound value and paints each row's one-based number
 * right-aligned. It uses its own colors rather than the grid's brushes. The row matching SelectNum
 * is drawn in the selection colors.
 */
namespace Agilent.SA.GPSA
{
    using System.Drawing;
    using System.Windows.Forms;

    public class MrkTableNumColumn : DataGridTextBoxColumn, IFirstColumn
    {
        /// <summary>
        /// Normal cells use a light grey fill with black text; the selection fill stays at its
        /// default until SelectColor is set.
        /// </summary>
        private Color m_backColor = Color.FromArgb(221, 221, 221);
        private Color m_foreColor = Color.Black;
        private Color m_selectColor;
        private Color m_selectFColor = Color.Black;
        /// <summary>
        /// One-based, like the numbers drawn, so the default of 1 highlights row index 0.
        /// </summary>
        private int m_selectNum = 1;

        public MrkTableNumColumn()
        {
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            Font font = new Font("Arial", 12f, FontStyle.Bold);
            Brush textBrush = new SolidBrush(this.m_foreColor);
            Brush fillBrush = new SolidBrush(this.m_backColor);
            // Row index is zero-based while SelectNum is one-based, so SelectNum 3 highlights row
            // index 2, which shows "3".
            if (rowNum == (this.m_selectNum - 1))
            {
                textBrush.Dispose();
                fillBrush.Dispose();
                textBrush = new SolidBrush(this.m_selectFColor);
                fillBrush = new SolidBrush(this.m_selectColor);
            }
            g.FillRectangle(fillBrush, bounds);
            SizeF size = g.MeasureString((rowNum + 1).ToString(), font);
            // Right-aligned with a one-pixel margin, for example a cell from 0 to 40 and text 12
            // pixels wide start at 27.
            float x = ((bounds.X + bounds.Width) - size.Width) - 1f;
            g.DrawString((rowNum + 1).ToString(), font, textBrush, x, (float) bounds.Y);
            // The brushes and font are created for each paint, so they are all disposed here.
            textBrush.Dispose();
            fillBrush.Dispose();
            font.Dispose();
        }

        public Color BackColor
        {
            get
            {
                return this.m_backColor;
            }
            set
            {
                this.m_backColor = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return this.m_foreColor;
            }
            set
            {
                this.m_foreColor = value;
            }
        }

        public Color SelectForeColor
        {
            get
            {
                return this.m_selectFColor;
            }
            set
            {
                this.m_selectFColor = value;
            }
        }

        /// <summary>
        /// Changing this takes effect on the next paint of the column; a value of 0 or one above
        /// the row count highlights no row.
        /// </summary>
        public int SelectNum
        {
            get
            {
                return this.m_selectNum;
            }
            set
            {
                this.m_selectNum = value;
            }
        }

        public Color SelectColor
        {
            get
            {
                return this.m_selectColor;
            }
            set
            {
                this.m_selectColor = value;
            }
        }
    }
}
