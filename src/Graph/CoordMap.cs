using System;
using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// Maps data values to pixels of the graticule. X runs from XMin to XMax, linear or log. Y is
    /// logarithmic (reference level at the top, YScalePerDiv per division down) or linear
    /// (YMaxLin at the top, YMinLin at the bottom).
    /// </summary>
    public class CoordMap
    {
        private Rectangle m_area = new Rectangle(0, 0, 100, 100);
        private IntRange m_horz = new IntRange();
        private IntRange m_vert = new IntRange();

        /// <summary>Creates the map with a 10 dB/div log Y axis.</summary>
        public CoordMap()
        {
            XMax = 1.0;
            XScale = ScaleType.Linear;
            YScale = ScaleType.Log;
            YScalePerDiv = 10.0;
            YDivision = 10;
            YMaxLin = 1.0;
            SetArea(m_area);
        }

        /// <summary>Data value at the left edge.</summary>
        public double XMin { get; set; }

        /// <summary>Data value at the right edge.</summary>
        public double XMax { get; set; }

        /// <summary>X scale.</summary>
        public ScaleType XScale { get; set; }

        /// <summary>Y scale.</summary>
        public ScaleType YScale { get; set; }

        /// <summary>Y value at the top of a log axis.</summary>
        public double ReferenceLvl { get; set; }

        /// <summary>Y units per division of a log axis.</summary>
        public double YScalePerDiv { get; set; }

        /// <summary>Number of vertical divisions.</summary>
        public int YDivision { get; set; }

        /// <summary>Y value at the bottom of a linear axis.</summary>
        public double YMinLin { get; set; }

        /// <summary>Y value at the top of a linear axis.</summary>
        public double YMaxLin { get; set; }

        /// <summary>Whether a map view places its rows by the vertical map position.</summary>
        public bool UseVerticalMapPosition { get; set; }

        /// <summary>Pixel range of the X axis.</summary>
        public IntRange HorzIntRange
        {
            get { return m_horz; }
        }

        /// <summary>Pixel range of the Y axis.</summary>
        public IntRange VertIntRange
        {
            get { return m_vert; }
        }

        /// <summary>The pixel area the map draws into.</summary>
        public Rectangle Area
        {
            get { return m_area; }
        }

        /// <summary>
        /// Sets the pixel area the map draws into.
        /// </summary>
        public void SetArea(Rectangle area)
        {
            m_area = area;
            m_horz.RangeBegin = area.Left;
            m_horz.RangeEnd = area.Right;
            m_vert.RangeBegin = area.Top;
            m_vert.RangeEnd = area.Bottom;
        }

        /// <summary>Pixel column of an X value.</summary>
        public int XTransform(double x)
        {
            return XTransform(x, new PointD(XMin, XMax), XScale);
        }

        /// <summary>Pixel column of an X value on an axis running over another range and scale.</summary>
        public int XTransform(double x, PointD range, ScaleType scale)
        {
            return (int)Math.Round(XPixel(x, range.X, range.Y, scale));
        }

        /// <summary>Pixel row of a Y value.</summary>
        public int YTransform(double y)
        {
            return (int)Math.Round(YPixel(y));
        }

        /// <summary>Pixel position of a data point.</summary>
        public PointF TransformStr(PointDStr point)
        {
            return new PointF(XPixel(point.X, XMin, XMax, XScale), YPixel(point.Y));
        }

        /// <summary>Pixel positions of the points of a trace, as many as both arrays hold.</summary>
        public void TransformFloatStr(PointDStrVector data, PointF[] points)
        {
            int n = Math.Min(data.Length, points.Length);
            for (int i = 0; i < n; i++)
            {
                points[i] = TransformStr(data[i]);
            }
        }

        /// <summary>Y value of the graticule line of a division, counted from the top.</summary>
        public double GetYAnnotVal(int division)
        {
            if (YScale == ScaleType.Log)
            {
                return ReferenceLvl - division * YScalePerDiv;
            }
            // Weighted from both ends, so the bottom line is exactly the bottom of the range
            // (the top less ten steps left a round-off where the range ends at 0).
            return (YMaxLin * (YDivision - division) + YMinLin * division) / YDivision;
        }

        private float XPixel(double x, double min, double max, ScaleType scale)
        {
            double frac;
            if (scale == ScaleType.Log && min > 0 && max > min && x > 0)
            {
                frac = Math.Log(x / min) / Math.Log(max / min);
            }
            else
            {
                frac = max != min ? (x - min) / (max - min) : 0.0;
            }
            return Clip(m_area.Left + frac * m_area.Width);
        }

        private float YPixel(double y)
        {
            double frac;
            if (YScale == ScaleType.Log && !UseVerticalMapPosition)
            {
                frac = (ReferenceLvl - y) / (YScalePerDiv * YDivision);
            }
            else
            {
                frac = YMaxLin != YMinLin ? (YMaxLin - y) / (YMaxLin - YMinLin) : 0.0;
            }
            return Clip(m_area.Top + frac * m_area.Height);
        }

        // Keeps far-off points within what GDI+ can draw.
        private static float Clip(double pixel)
        {
            if (double.IsNaN(pixel))
            {
                return -100000f;
            }
            return (float)Math.Max(-100000.0, Math.Min(100000.0, pixel));
        }
    }
}
