/*
 * Shows the read-only PkNum column as a 30-pixel column whose colors come from BackColor and
 * ForeColor, not from the grid's brushes. By default the background is light gray and the text is
 * black.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.Graph;


namespace Agilent.SA.GPSA
{
	public class PkTablePkNumColumn : DataGridTextBoxColumn, IFirstColumn
	{
		#region private Members

		Color m_backColor = Color.FromArgb(221, 221, 221);

		Color m_foreColor = Color.Black;
		#endregion

		#region constructor
		public PkTablePkNumColumn()
		:base()
		{

			Alignment = HorizontalAlignment.Center;

			Format = "";

			FormatInfo = null;

			MappingName = "PkNum";

			ReadOnly = true;

			Width = 30;
		}
		#endregion

		#region properties
		public Color BackColor
		{
			get{ return m_backColor;}
			set{ m_backColor = value;}
		}
		
		public Color ForeColor
		{
			get{ return m_foreColor;}
			set{ m_foreColor = value;}
		}
		#endregion

		#region overrides
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			Color color = m_backColor;
			Color foreColor = m_foreColor;

			// The brushes passed in are replaced, so every row uses the column's own colors; the
			// base class then draws the number over this fill.
			backBrush = PenBrushFontFactory.GetSolidBrush(color);
			foreBrush = PenBrushFontFactory.GetSolidBrush(foreColor);

			g.FillRectangle(backBrush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			
			base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}
		#endregion
	}
}
