/*
 * A marker column that colors each row's centered value by trace. Init sizes the per-row trace
 * numbers and colors. Callers fill TraceNum and TextColors in place. Rows with a positive trace
 * number draw in their own color, and the rest use the grid's brush.
 */
namespace Agilent.SA.GPSA
{
    using System.Drawing;
    using System.Windows.Forms;

    public class MrkTableTraceColumn : MkrBaseColumn
    {
        private Color[] m_color;
        private int m_numRows;
        private int[] m_traceNum;

        public MrkTableTraceColumn()
        {
        }

        public void Init(int numRows)
        {
            this.m_numRows = numRows;
            this.m_traceNum = new int[numRows];
            this.m_color = new Color[numRows];
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // A trace number of 0 or less, the default after Init, means no trace color, and the
            // row falls back to the grid's text brush.
            if (this.m_traceNum[rowNum] > 0)
            {
                // The brush is created per paint from the row's color and disposed right after
                // drawing.
                Brush traceBrush = new SolidBrush(this.m_color[rowNum]);
                base.DrawText(g, bounds, source, rowNum, backBrush, traceBrush);
                traceBrush.Dispose();
            }
            else
            {
                base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
        }

        /// <summary>
        /// Both arrays are returned as is; writing an element changes that row's rendering on the
        /// next paint.
        /// </summary>
        public Color[] TextColors
        {
            get
            {
                return this.m_color;
            }
        }

        public int[] TraceNum
        {
            get
            {
                return this.m_traceNum;
            }
        }
    }
}
