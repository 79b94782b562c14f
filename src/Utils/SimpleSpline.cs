namespace Agilent.SA.Utils
{
    /// <summary>
    /// B-spline curves through control points.
    /// </summary>
    public static class SimpleSpline
    {
        /// <summary>
        /// A point of a spline.
        /// </summary>
        public class SpPoint
        {
            /// <summary>X coordinate.</summary>
            public double x;

            /// <summary>Y coordinate.</summary>
            public double y;
        }

        /// <summary>
        /// Fills curve with points of the clamped uniform B-spline of the given degree over the
        /// control points, at evenly spaced curve parameters: the first point is the first
        /// control point, the last point the last control point.
        /// </summary>
        public static void CalcBSpline(int degree, SpPoint[] control, SpPoint[] curve)
        {
            int n = control.Length - 1;
            int order = degree + 1;
            int[] knots = new int[n + order + 1];
            for (int j = 0; j < knots.Length; j++)
            {
                knots[j] = j < order ? 0 : (j <= n ? j - order + 1 : n - order + 2);
            }

            double tMax = n - order + 2;
            for (int i = 0; i < curve.Length; i++)
            {
                double t = curve.Length > 1 ? tMax * i / (curve.Length - 1) : 0.0;
                double x = 0.0;
                double y = 0.0;
                for (int k = 0; k <= n; k++)
                {
                    double b = Blend(k, order, knots, t, tMax);
                    x += b * control[k].x;
                    y += b * control[k].y;
                }
                curve[i].x = x;
                curve[i].y = y;
            }
        }

        /// <summary>
        /// Cox-de Boor basis function k of the given order at t; the end of the range belongs to
        /// the last non-empty knot span.
        /// </summary>
        private static double Blend(int k, int order, int[] knots, double t, double tMax)
        {
            if (order == 1)
            {
                if (knots[k] <= t && t < knots[k + 1])
                {
                    return 1.0;
                }
                return (t == tMax && knots[k] < knots[k + 1] && knots[k + 1] == tMax) ? 1.0 : 0.0;
            }

            double value = 0.0;
            if (knots[k + order - 1] != knots[k])
            {
                value += (t - knots[k]) / (knots[k + order - 1] - knots[k]) * Blend(k, order - 1, knots, t, tMax);
            }
            if (knots[k + order] != knots[k + 1])
            {
                value += (knots[k + order] - t) / (knots[k + order] - knots[k + 1]) * Blend(k + 1, order - 1, knots, t, tMax);
            }
            return value;
        }
    }
}
