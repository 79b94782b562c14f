/*
 * Paints the Y_Value column of the peak table from per-row text buffers filled by SetText, not
 * from the bound cell value. Init must be called with at least as many rows as are painted before
 * any SetText or Paint call, because both index the buffer array directly.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace Agilent.SA.GPSA
{
	public class PkTableAmplColumn : DataGridTextBoxColumn
	{

		#region private Members

		private StringBuilder[] m_builder;

		#endregion

		#region constructor
		public PkTableAmplColumn()
		:base()
		{

			Alignment = HorizontalAlignment.Center;

			Format = "A";

			FormatInfo = null;

			HeaderText = " ";

			MappingName = "Y_Value";

			NullText = " ";
		}

		#endregion

		#region public methods
		public void Init(int numRows)
		{

			m_builder = new StringBuilder[numRows];

			for(int i = 0; i < numRows; i++)
			{
				m_builder[i] = new StringBuilder("");
			}
		}
		
		public void SetText(string newText, int index)
		{
			// Clearing and appending reuses the row's existing builder instead of allocating a new
			// one.
			m_builder[index].Remove(0, m_builder[index].Length);
			m_builder[index].Append(newText);
		}
		#endregion
	
		#region overrides

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{

			g.FillRectangle(backBrush, bounds);

			if(m_builder[rowNum].Length > 0)
			{
				Font pkTableFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
			
				SizeF size = g.MeasureString(m_builder[rowNum].ToString(), pkTableFont);
				float textWidth = size.Width + 4;

				// Text ends 4 pixels short of the right edge: a 100-pixel-wide cell at X 0 with
				// 40-pixel-wide text starts drawing at 56.
				float x = bounds.X + bounds.Width - textWidth;

				// is implicitly right aligned
				g.DrawString(m_builder[rowNum].ToString(), pkTableFont, foreBrush, x, bounds.Y); 			
				pkTableFont.Dispose();
			}
		}
		#endregion
	}
}
