/*
 * Draws numbered labels beside peaks on a spectral graph. The class holds a pool of 20 peak slots
 * and 20 text labels reading "1" to "20". Callers set State, NumPeaks and Peaks, then call Draw.
 * Draw maps each of the first NumPeaks points to pixels, offsets its label, limits it to the
 * graticule area and paints it in the theme's annotation color.
 */
using System.Drawing;
using System.ComponentModel;
using Agilent.SA.Graph;
using Agilent.SA.Spectrum;

namespace Agilent.SA.GPSA
{
    [DesignerCategory("")]
    public class PeakAnnotation
    {
        private bool m_peakTableState;
        private int m_numPeaks;
        private PointD[] m_peaks;
        private Font m_peakAnnotFont;
        private SimpleTextDisplay[] m_peakText;

        public PeakAnnotation()
        {
            m_peakTableState = false;
            m_numPeaks = 0;
            // Slots start as NaN so unfilled entries carry no position; Draw indexes both arrays
            // up to NumPeaks, which must therefore stay within 20 and within any assigned Peaks
            // array.
            m_peaks = new PointD[20];
            for (int i = 0; i < 20; i++)
            {
                m_peaks[i] = new PointD(double.NaN, double.NaN);
            }
            m_peakAnnotFont = new Font( "Arial", 10.0f );
            // create text objects for each peak
            m_peakText = new SimpleTextDisplay[20];
            for (int i = 0; i < m_peakText.Length; i++)
            {
                // Labels are 1-based, so slot 0 shows "1".
                m_peakText[i] = new SimpleTextDisplay((i + 1).ToString(), 0, 0, 0, 0);
            }
        }

        public bool State
        {
            get { return m_peakTableState; }
            set { m_peakTableState = value; }
        }

        public int NumPeaks
        {
            get { return m_numPeaks; }
            set { m_numPeaks = value; }
        }

        public PointD[] Peaks
        {
            get { return m_peaks; }
            set { m_peaks = value; }
        }

        // **********************************************************
        // Peak Annotation
        // */
        public void Draw( SpectralGraph display, Graphics graph )
        {
            if (State)
            {
                // move text 6 pixels to the left
                int shiftx = -6;
                // move text 16 pixels up
                int shifty = -16;

                for (int i = 0; i < NumPeaks; i++)
                {
                    // In view mode X goes through the trace's view range and scale; Y always uses
                    // the plain transform.
                    if (display.SelectedTraceData.ViewMode) // if in view mode convert from view coordinates
                        m_peakText[i].X = display.Coordinate.XTransform(
                            Peaks[i].X, display.SelectedTraceData.ViewXRange, display.SelectedTraceData.ViewXScale) + shiftx;
                    else
                        m_peakText[i].X = display.Coordinate.XTransform(Peaks[i].X) + shiftx;
                    m_peakText[i].Y = display.Coordinate.YTransform(Peaks[i].Y) + shifty;
                    // Applied after the offset, so the shifted label is limited to the drawing
                    // area.
                    m_peakText[i].LimitToRegion(display.Graticule.DrawArea);
                    // A brush is made and disposed for each label.
                    using (Brush peakannotsolidBrush = new SolidBrush(display.Themes.NormalAnnotColor))
                    {
                        m_peakText[i].DrawString(graph, m_peakAnnotFont, peakannotsolidBrush, true);
                    }
                }
            }
        }
    }
}
