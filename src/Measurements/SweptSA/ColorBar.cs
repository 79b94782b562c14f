using System;
using System.Drawing;
using System.Windows.Forms;
using Xsa.Presentation.BaseColor;
using Color = Xsa.Presentation.BaseColor.Color;

namespace Agilent.SA.Measurements.SweptSA
{             
    ///<summary>
    ///  Abstracts drawing of the Color index bar typically used in the X-axis time sweep.
    ///</summary>
    public class ColorBar : IDisposable
    {
        private Rectangle   m_lastRegion;
        private System.Drawing.Color[] m_userColors;
        private System.Drawing.Color m_lastAnnot;
        private bool        m_newColors;
        private Bitmap m_bitmap;
        private ColorArrayConverter m_colorConverter;

        ///<summary>
        /// Updates the colors in the bar.  Causes a redraw the next time DrawColorBarGraph is called
        ///</summary>
        public void UpdateColors(Color[] userColors)
        {
            m_colorConverter = new ColorArrayConverter(userColors);
            m_userColors = m_colorConverter;
            m_newColors = true;
        }

        /// <summary>
        /// Updates the colors in the bar.  Causes a redraw the next time DrawColorBarGraph is called
        /// </summary>
        /// <param name="userColors">User specified colors that paint the bar.
        /// Please note the Last color in the array is at the TOP of the bar</param>
        public void UpdateColors(System.Drawing.Color[] userColors)
        {
            m_colorConverter = new ColorArrayConverter(userColors);
            m_userColors = m_colorConverter;
            m_newColors = true;
        }

        /// <summary>
        /// Updates the colors in the bar.  Causes a redraw the next time DrawColorBarGraph is called
        /// </summary>
        /// <param name="userColors">User specified colors that paint the bar.
        /// Please note the Last color in the array is at the TOP of the bar</param>
        public void UpdateColors(System.Windows.Media.Color[] userColors)
        {
            m_colorConverter = new ColorArrayConverter(userColors);
            m_userColors = m_colorConverter;
            m_newColors = true;
        }

        ///<summary>
        /// Last color in the array is the top one
        ///</summary>
        public bool DrawColorBarGraph(Graphics g, Rectangle drawRegion, System.Drawing.Color annotColor, bool useWpf = false)
        {
            // With useWpf no Graphics is needed; the bitmap is read back through GetBitMap
            // instead.
            if (!useWpf && g == null || m_userColors == null)
            {
                return false;
            }

            //Nothing changed so get out
            if (drawRegion == m_lastRegion && !m_newColors && annotColor == m_lastAnnot && m_bitmap != null)
            {
                // The cached bitmap is redrawn but false is returned, so false means no rebuild
                // happened, not that nothing was drawn.
                if (!useWpf)
                    g.DrawImageUnscaled(m_bitmap, m_lastRegion);
                return false;
            }
            if (m_bitmap != null)
            {
                // The old bitmap is disposed before the height check and forgotten, so an empty
                // region leaves no disposed bitmap to redraw or hand out.
                m_bitmap.Dispose();
                m_bitmap = null;
            }
            // guard to prevent trace of negative or zero height
            if (drawRegion.Height <= 0)
            {
                return false;
            }
            m_bitmap = new Bitmap(drawRegion.Width, drawRegion.Height);
            Graphics bg = System.Drawing.Graphics.FromImage(m_bitmap);
            // draw the box around the whole area
            Pen pen = new Pen(annotColor);
            bg.DrawRectangle(pen, 0, 0, drawRegion.Width, drawRegion.Height);
            /// The colors are ordered top to bottom.  If you specified 4 colors, your bar will
            /// have 4 distinct regions.
            int numColors = m_userColors.Length;
            double start = 1;  //start just inside the box
            // Height minus one spread across the colours. Example: height 101 with 4 colours gives
            // 25 pixels each.
            double step = ((double)drawRegion.Height - 1) / (double)numColors;  //dont forget we want ONE pixel border at the bottom also         
            int xstart = 1;
            int xwidth = drawRegion.Width - 1;
            for (int c = 0; c < numColors; c++)
            {
                // The last colour in the array is drawn first, at the top of the bar.
                SolidBrush colorBrush = new SolidBrush(m_userColors[numColors-1-c]);  //invert the colors so the last one is at the BOTTOM
                int top = (int)start;
                int bottom;
                // The last band is clamped to the region bottom, so rounding leaves no gap at the
                // bottom.
                if (((start+=step) > drawRegion.Bottom )|| (c == numColors-1)) // do not let bottom be bigger than the region, even if round off error
                {
                    // last region. set bottom just above the wall of the box
                    bottom = drawRegion.Bottom;
                }
                else
                {
                    bottom = (int)start;  //bottom wall of the region is same as next top wall
                }

                bg.FillRectangle(colorBrush, xstart, top, xwidth, bottom - top);
                colorBrush.Dispose();
            }
            pen.Dispose();
            bg.Dispose();
            // The cache keys are stored only after a full rebuild, so the next call with the same
            // inputs takes the fast path.
            m_lastRegion = drawRegion;
            m_newColors  = false;
            m_lastAnnot = annotColor;
            if (!useWpf)
                g.DrawImageUnscaled(m_bitmap, drawRegion);

            return true;

        }
        public Bitmap GetBitMap()
        {
            return m_bitmap;
        }

        public bool IsInitialized()
        {
            return m_userColors != null;
        }

        public void ForceColorUpdate()
        {
            m_newColors = true;
        }

        public void Dispose()
        {
            if (m_bitmap == null)
            {
                return;
            }
            m_bitmap.Dispose();
            m_bitmap = null;
        }
    }
}
