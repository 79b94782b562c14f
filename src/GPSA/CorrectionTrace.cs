/*
 * Draws a correction curve as a trace on a graph display. Update copies the caller's x and y
 * arrays into the base trace's raw data and records how many points are valid. Draw then maps only
 * those valid points to screen coordinates through the coordinate map, joins them with straight
 * lines and marks each one with a small green dot. A single valid point is drawn as a flat line
 * across the whole horizontal range.
 */
using System.Drawing;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GpsaTypes;

using Agilent.SA.GpsaEngine.Graph;
using Agilent.SA.Graph;
using Agilent.SA.FrameworkCore;

namespace Agilent.SA.GPSA
{
	/// <summary>
	/// Common Correction table trace class between the CHP and the CC Engine.optin
	/// </summary>
	public class CorrectionTrace : BasicTrace
	{
        /// <summary>
        /// Screen positions of the valid points, reused between draws and reallocated only when the
        /// raw data length changes.
        /// </summary>
        private PointF[] m_drawnTrace;
		public CorrectionTrace(Agilent.SA.Graph.DisplayBase parent):base(Color.FromArgb(0,95,255), Color.FromArgb(0,95,255),parent,-1)
		{
			m_drawnTrace = new PointF[0];
		}
		/// <summary>
		/// Updates the trace data.
		/// </summary>
		/// <param name="xPos">X-coordinates.</param>
		/// <param name="yPos">Y-coordinates.</param>
		public void Update(double[] xPos,
			double[] yPos, int numPoints)
		{
			// Treats the elements of xPos up to numPoints as valid, so yPos must be at least as long.
			Update(xPos,yPos,numPoints,System.Math.Min(xPos.Length, numPoints));
		}

		public override void Update(double[] xPos,
			double[] yPos, int numPoints, int numValidPoints)
		{
			// A length change zeroes every point after resizing, so nothing stale lies past the
			// valid count. When the length is unchanged, points past numValidPoints keep their
			// earlier values.
			if (base.RawData.Length != numPoints)
			{
				base.RawData.ReSize(numPoints);
				for(int k=0; k<numPoints; k++)
					base.RawData.Update(k, 0, 0);
			}
			for (int k=0; k<numValidPoints; k++)
				base.RawData.Update(k, xPos[k], yPos[k]);

			NumValidPoints = numValidPoints;
		}
		
		void DrawDot(Graphics g, PointF pt)
		{
			int maxwidth = 5;
			// An offset of 3 puts the shape's top-left corner three pixels up and left of the
			// point, so the seven-pixel shape is centred on it.
			int ptx = (int) pt.X - (maxwidth + 1) / 2;
			int pty = (int) pt.Y - (maxwidth + 1) / 2;
			Point[] ptlist = new Point[5];
			ptlist[0].X = 0;ptlist[0].Y = 2;
			ptlist[1].X = 1;ptlist[1].Y = 1;
			ptlist[2].X = 2;ptlist[2].Y = 0;
			ptlist[3].X = 5;ptlist[3].Y = 1;
			ptlist[4].X = 6;ptlist[4].Y = 2;
			for (int i = 0; i < ptlist.Length; i++)
			{
				ptlist[i].X += ptx;
				ptlist[i].Y += pty;
			}
			// Columns 3, 5, 7, 5 and 3 pixels tall at x offsets 0, 1, 2 to 4, 5 and 6 give a
			// rounded dot 7 by 7 pixels.
			Brush brDot = new SolidBrush(Color.FromArgb(0,255,0));
			g.FillRectangle(brDot,ptlist[0].X,ptlist[0].Y,1,3);
			g.FillRectangle(brDot,ptlist[1].X,ptlist[1].Y,1,5);
			g.FillRectangle(brDot,ptlist[2].X,ptlist[2].Y,3,7);
			g.FillRectangle(brDot,ptlist[3].X,ptlist[3].Y,1,5);
			g.FillRectangle(brDot,ptlist[4].X,ptlist[4].Y,1,3);
			brDot.Dispose();
		}

        public override void Draw(CoordMap m, Graphics g)
        {
			if (!On || NumValidPoints < 1)
				return;
			if (m_drawnTrace.Length != RawData.Length)
				m_drawnTrace = new PointF[RawData.Length];
			for (int i = 0; i < NumValidPoints; i++)
				m_drawnTrace[i] = m.TransformStr(RawData[i]);

			Pen p = new Pen(base.CurrentColor);
			// With one point there is no segment to draw, so its level is shown as a horizontal
			// line between the ends of the horizontal integer range.
			if (NumValidPoints == 1)
			{
				Point p1 = new Point(m.HorzIntRange.RangeBegin, (int) m_drawnTrace[0].Y);
				Point p2 = new Point(m.HorzIntRange.RangeEnd, (int) m_drawnTrace[0].Y);
				g.DrawLine(p, p1,p2);
				DrawDot(g, m_drawnTrace[0]);
			}
            else
			for (int i = 0; i < NumValidPoints - 1; i++)
			{
				g.DrawLine(p, m_drawnTrace[i], m_drawnTrace[i + 1]);
				DrawDot(g, m_drawnTrace[i]);
				DrawDot(g, m_drawnTrace[i+1]);
			}
			p.Dispose();
        }
	}
}
