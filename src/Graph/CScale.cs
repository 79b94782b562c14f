namespace Agilent.SA.Graph
{
    /// <summary>
    /// Axis styles and data ranges of a graph; the X data range is the coordinate map's.
    /// </summary>
    public class CScale
    {
        private CoordMap m_map;

        /// <summary>Creates the scale over a coordinate map.</summary>
        public CScale(CoordMap map)
        {
            m_map = map;
        }

        /// <summary>Style of the X axis.</summary>
        public Xsa.Presentation.DrawEngineBase.XAxisType XStyle { get; set; }

        /// <summary>Style of the Y axis.</summary>
        public Xsa.Presentation.DrawEngineBase.YAxisType YStyle { get; set; }

        /// <summary>Y coordinate mapping.</summary>
        public Xsa.Presentation.DrawEngineBase.YCoordType YCoordinate { get; set; }

        /// <summary>Largest Y value of the data.</summary>
        public double YMax { get; set; }

        /// <summary>Smallest Y value of the data.</summary>
        public double YMin { get; set; }

        /// <summary>X value at the right edge.</summary>
        public double XDataMax
        {
            get { return m_map.XMax; }
            set { m_map.XMax = value; }
        }

        /// <summary>X value at the left edge.</summary>
        public double XDataMin
        {
            get { return m_map.XMin; }
            set { m_map.XMin = value; }
        }
    }
}
