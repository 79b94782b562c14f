using System;
using System.Drawing;
using Keysight.NativeMemory.Arrays;
using Xsa.Presentation.DrawEngineBase;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// One trace slot of a graph: its points, colours and modes. Where the graph links the slot
    /// to limit or margin slots (<see cref="CData"/>), the parts past them take the alternate or
    /// margin colour.
    /// </summary>
    public class BasicTrace
    {
        private PointDStrVector m_rawData = new PointDStrVector();
        private DisplayBase m_parent;
        private int m_index;
        private TextDisplay m_label = new TextDisplay("", "");

        /// <summary>
        /// Creates the slot with its normal and view colours; index is its slot number, -1 for a
        /// trace outside the slots.
        /// </summary>
        public BasicTrace(Color normalColor, Color viewColor, DisplayBase parent, int index)
        {
            NormalColor = normalColor;
            ViewColor = viewColor;
            m_parent = parent;
            m_index = index;
            On = true;
            UseParentCoordinate = true;
        }

        /// <summary>The points of the trace.</summary>
        public PointDStrVector RawData
        {
            get { return m_rawData; }
        }

        /// <summary>Number of points drawn from the start.</summary>
        public int NumValidPoints { get; set; }

        /// <summary>Whether the trace is drawn.</summary>
        public bool On { get; set; }

        /// <summary>Colour of an updating trace.</summary>
        public Color NormalColor { get; set; }

        /// <summary>Colour of a trace held in view mode.</summary>
        public Color ViewColor { get; set; }

        /// <summary>The colour the trace is drawn in.</summary>
        public Color CurrentColor
        {
            get { return ViewMode ? ViewColor : NormalColor; }
        }

        /// <summary>Whether the trace is held for viewing.</summary>
        public bool ViewMode { get; set; }

        /// <summary>Line style of the trace.</summary>
        public TraceDrawMode DrawMode { get; set; }

        /// <summary>Name of the trace (its detector).</summary>
        public TextDisplay Label
        {
            get { return m_label; }
        }

        /// <summary>Start frequency the trace was taken over.</summary>
        public double StartFreq { get; set; }

        /// <summary>Stop frequency the trace was taken over.</summary>
        public double StopFreq { get; set; }

        /// <summary>X range of a held trace.</summary>
        public PointD ViewXRange
        {
            get { return new PointD(StartFreq, StopFreq); }
        }

        /// <summary>X scale of a held trace.</summary>
        public ScaleType ViewXScale { get; set; }

        /// <summary>Whether the trace uses the graph's coordinate map.</summary>
        public bool UseParentCoordinate { get; set; }

        /// <summary>
        /// Sets numPoints points, of which the first numValidPoints are taken from x and y.
        /// </summary>
        public virtual void Update(double[] x, double[] y, int numPoints, int numValidPoints)
        {
            Resize(numPoints);
            int n = Math.Min(Math.Min(numValidPoints, numPoints), Math.Min(x.Length, y.Length));
            for (int k = 0; k < n; k++)
            {
                m_rawData.Update(k, x[k], y[k]);
            }
            NumValidPoints = n;
        }

        /// <summary>
        /// Sets numPoints points taken from index start of x and y.
        /// </summary>
        public void Update(double[] x, DoubleArray y, int numPoints, int numValidPoints, int start)
        {
            Resize(numPoints);
            int n = Math.Min(Math.Min(numValidPoints, numPoints), Math.Min(x.Length, y.Length) - start);
            for (int k = 0; k < n; k++)
            {
                m_rawData.Update(k, x[start + k], y[start + k]);
            }
            NumValidPoints = Math.Max(0, n);
        }

        /// <summary>
        /// Sets numPoints points with X from x0 in steps of xStep.
        /// </summary>
        public void Update(double x0, double xStep, DoubleArray y, int numPoints, int numValidPoints)
        {
            Resize(numPoints);
            int n = Math.Min(Math.Min(numValidPoints, numPoints), y.Length);
            for (int k = 0; k < n; k++)
            {
                m_rawData.Update(k, x0 + k * xStep, y[k]);
            }
            NumValidPoints = n;
        }

        private void Resize(int numPoints)
        {
            if (m_rawData.Length != numPoints)
            {
                m_rawData.ReSize(numPoints);
            }
        }

        /// <summary>
        /// Draws the valid points as a line, coloured past the linked limits and margins, inside
        /// the map's area only.
        /// </summary>
        public virtual void Draw(CoordMap m, Graphics g)
        {
            int n = Math.Min(NumValidPoints, m_rawData.Length);
            if (!On || n < 2)
            {
                return;
            }
            Region clip = g.Clip;
            g.IntersectClip(System.Drawing.Rectangle.Inflate(m.Area, 1, 1));
            try
            {
                DrawLine(m, g, n);
            }
            finally
            {
                g.Clip = clip;
            }
        }

        private void DrawLine(CoordMap m, Graphics g, int n)
        {
            PointF[] points = new PointF[n];
            m.TransformFloatStr(m_rawData, points);

            Color[] colors = { CurrentColor, CurrentColor, CurrentColor };
            int[] level = new int[n];
            if (m_parent != null && m_index >= 0 && m_index < m_parent.CDraw.AltColor.Length)
            {
                CDataItem links = m_parent.CData[m_index];
                colors[1] = m_parent.CDraw.MgnColor[m_index];
                colors[2] = m_parent.CDraw.AltColor[m_index];
                for (int i = 0; i < n; i++)
                {
                    level[i] = LimitLevel(links, m_rawData[i]);
                }
            }

            using (Pen pen = new Pen(CurrentColor))
            {
                bool margin = m_parent != null && m_index >= 0 && m_index < m_parent.CDraw.LineTypes.Length
                    && m_parent.CDraw.LineTypes[m_index] == LineType.Margin;
                if (DrawMode == TraceDrawMode.Dotted)
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                }
                else if (margin)
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                // Consecutive segments of one colour are drawn as one line; a segment takes the
                // colour of its worse end.
                int runStart = 0;
                int runLevel = Math.Max(level[0], level[1]);
                for (int i = 2; i <= n; i++)
                {
                    int segLevel = i < n ? Math.Max(level[i - 1], level[i]) : -1;
                    if (segLevel != runLevel)
                    {
                        PointF[] run = new PointF[i - runStart];
                        Array.Copy(points, runStart, run, 0, run.Length);
                        pen.Color = colors[runLevel];
                        g.DrawLines(pen, run);
                        runStart = i - 1;
                        runLevel = segLevel;
                    }
                }
            }
        }

        // 0 within limits, 1 past a margin, 2 past a limit.
        private int LimitLevel(CDataItem links, PointDStr p)
        {
            if (Past(links.AltLimitTraceUpper, p, true) || Past(links.AltLimitTraceLower, p, false))
            {
                return 2;
            }
            if (Past(links.MgnTraceUpper, p, true) || Past(links.MgnTraceLower, p, false))
            {
                return 1;
            }
            return 0;
        }

        private bool Past(int slot, PointDStr p, bool upper)
        {
            if (slot < 0 || slot >= m_parent.Traces.Count)
            {
                return false;
            }
            BasicTrace limit = m_parent.Traces[slot];
            double value;
            if (!limit.On || !limit.ValueAt(p.X, out value))
            {
                return false;
            }
            return upper ? p.Y > value : p.Y < value;
        }

        /// <summary>
        /// The trace's Y at an X inside its points, interpolated linearly between neighbours.
        /// </summary>
        public bool ValueAt(double x, out double y)
        {
            y = 0;
            int n = Math.Min(NumValidPoints, m_rawData.Length);
            if (n == 0 || x < m_rawData[0].X || x > m_rawData[n - 1].X)
            {
                return false;
            }
            int lo = 0;
            int hi = n - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (m_rawData[mid].X <= x)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            PointDStr a = m_rawData[lo];
            PointDStr b = m_rawData[hi];
            y = b.X == a.X ? a.Y : a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
            return true;
        }
    }
}
