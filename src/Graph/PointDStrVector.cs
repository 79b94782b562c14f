namespace Agilent.SA.Graph
{
    /// <summary>
    /// The points of a trace, in data units.
    /// </summary>
    public class PointDStrVector
    {
        private PointDStr[] m_points = new PointDStr[0];

        /// <summary>Number of points held.</summary>
        public int Length
        {
            get { return m_points.Length; }
        }

        /// <summary>One point.</summary>
        public PointDStr this[int index]
        {
            get { return m_points[index]; }
        }

        /// <summary>Changes the number of points, keeping those that remain.</summary>
        public void ReSize(int length)
        {
            System.Array.Resize(ref m_points, length);
        }

        /// <summary>Sets one point.</summary>
        public void Update(int index, double x, double y)
        {
            m_points[index].X = x;
            m_points[index].Y = y;
        }
    }
}
