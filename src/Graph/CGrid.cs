namespace Agilent.SA.Graph
{
    /// <summary>
    /// Grid settings of a graph.
    /// </summary>
    public class CGrid
    {
        private Graticule m_graticule;

        /// <summary>Creates the settings of a graticule.</summary>
        public CGrid(Graticule graticule)
        {
            m_graticule = graticule;
        }

        /// <summary>The grid rectangle in pixels.</summary>
        public Xsa.Presentation.DrawEngineBase.Rectangle GridRectangle
        {
            get { return new Xsa.Presentation.DrawEngineBase.Rectangle(m_graticule.DrawArea); }
        }

        /// <summary>Most decades a log X grid shows.</summary>
        public float XMaxDecades { get; set; }
    }
}
