namespace Agilent.SA.Graph
{
    /// <summary>
    /// The X axis annotation of a spectral graph and how it is laid out.
    /// </summary>
    public class Annotation
    {
        private XAxisAnnotation m_xAxis = new XAxisAnnotation();
        private bool m_useCF;

        /// <summary>Creates center/span annotation with the point count shown.</summary>
        public Annotation()
        {
            UseCF = true;
            PointsVisible = true;
        }

        /// <summary>The texts under the graticule.</summary>
        public XAxisAnnotation XAxis
        {
            get { return m_xAxis; }
        }

        /// <summary>Shift in pixels of the middle column (VBW) from the grid centre.</summary>
        public int XOffset { get; set; }

        /// <summary>
        /// Whether X1/X2 show center and span rather than start and stop; setting it names X1 and
        /// X2 from their titles (a view that never sets it keeps the names it gave them).
        /// </summary>
        public bool UseCF
        {
            get { return m_useCF; }
            set
            {
                m_useCF = value;
                m_xAxis.X1.Name = m_xAxis.X1Title[value ? 0 : 1];
                m_xAxis.X2.Name = m_xAxis.X2Title[value ? 0 : 1];
            }
        }

        /// <summary>Whether the sweep text shows the number of points.</summary>
        public bool PointsVisible { get; set; }
    }
}
