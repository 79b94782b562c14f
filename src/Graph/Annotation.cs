namespace Agilent.SA.Graph
{
    /// <summary>
    /// The X axis annotation of a spectral graph and how it is laid out.
    /// </summary>
    public class Annotation
    {
        private XAxisAnnotation m_xAxis = new XAxisAnnotation();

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

        /// <summary>Whether X1/X2 show center and span rather than start and stop.</summary>
        public bool UseCF { get; set; }

        /// <summary>Whether the sweep text shows the number of points.</summary>
        public bool PointsVisible { get; set; }
    }
}
