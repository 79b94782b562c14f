namespace Agilent.SA.Graph
{
    /// <summary>
    /// A point in data units, held by value: one point of a trace.
    /// </summary>
    public struct PointDStr
    {
        /// <summary>X in data units.</summary>
        public double X;

        /// <summary>Y in data units.</summary>
        public double Y;

        /// <summary>Creates a point.</summary>
        public PointDStr(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
