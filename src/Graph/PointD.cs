namespace Agilent.SA.Graph
{
    /// <summary>
    /// A point in data units.
    /// </summary>
    public class PointD
    {
        /// <summary>Creates a point.</summary>
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>X in data units.</summary>
        public double X { get; set; }

        /// <summary>Y in data units.</summary>
        public double Y { get; set; }
    }
}
