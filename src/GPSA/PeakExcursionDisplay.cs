using System.Drawing;
using Agilent.SA.Graph;

namespace Agilent.SA.GPSA
{
	/// <summary>
	/// Draws a horizontal line at TopY and a vertical arrow spanning TopY to BottomwY, with an
	/// optional label midway between them.
	/// </summary>
	public class PeakExcursionDisplay
	{

		#region private members
		HorizDisplayLine  	    m_line = null;

		Arrow						m_arrow = null;

		TextDisplay					m_label = null;

		bool					m_visible = false;

		GPSADisplay		m_parent = null;

        double					m_topY = 0.0;

        double					m_bottomY = 0.0;

        Font m_font;


		#endregion

		#region constructor
		public PeakExcursionDisplay(GPSADisplay parentDisplay)
		{
			m_parent = parentDisplay;

            m_line = new HorizDisplayLine();
			m_line.Label.Visible = false;
			m_line.LineColor = parentDisplay.DisplayLine.LineColor;
			m_line.Visible = true;

			m_arrow			= new Arrow();
			m_arrow.On		= true;
			
			// This is the label that tells the peak excursion between the two parts of a binary pattern selection
			m_label = new TextDisplay("","");
			m_label.UseExternalFormat	= true;
			m_label.Visible				= true;
			
			m_font = new Font("Arial", 8);
		}
		#endregion

		#region properties
		public bool Visible
		{
			get{return m_visible;}
			set{m_visible = value;}
		}

		public TextDisplay Label
		{
			get{return m_label;}
		}

		public double TopY
		{
			get{return m_topY;}
			set{m_topY = value;}
		}

        public double BottomwY
		{
			get{return m_bottomY;}
			set{m_bottomY = value;}
		}
		#endregion

		#region methods
		public void Draw(Graphics g)
		{  
			// Draw does nothing until Visible is set, so callers must set it after positioning
			// TopY and BottomwY.
			if(!m_visible)
				return;

			// Assume same x axis as peak search TextDisplay
			int xAxis = m_parent.Graticule.DrawArea.Left + 10;

			// Get the y locations of the top and bottom lines
			int yTop	= m_parent.Coordinate.YTransform(m_topY);
			// Both levels go through the parent's coordinate transform, so they must be in the
			// same units as the plotted trace.
			int yBot	= m_parent.Coordinate.YTransform(m_bottomY);

			// Draw the lines
			m_line.Value = m_topY;
			m_line.LineColor = m_parent.DisplayLine.LineColor;
			// Only the top level gets a line; the bottom level is marked by the arrow end alone.
			m_line.Draw(m_parent.Coordinate, g, true, -1);

			m_arrow.SymColor = m_parent.DisplayLine.LineColor;
			m_arrow.DrawSymbol(g,xAxis,yTop,yBot);

			if(m_parent.AnnotationOn)
			{		
				// position the label at the y location of the line
				m_label.X	= xAxis + 1;
				// Centres the text vertically on the arrow: the midpoint of the two pixel rows
				// less half the font height.
				m_label.Y	= (yTop + yBot)/2 - (m_font.Height / 2);

				using(Brush backBrush = new SolidBrush(m_line.LineColor))
					m_label.DrawString(g, m_font, backBrush, true);
			}
		}
		#endregion
	}
}
