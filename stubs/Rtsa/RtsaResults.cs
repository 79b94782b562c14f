// Plain stand-in for the measurement engine's real-time spectrum results: the density histogram
// that the engine builds from its traces, sweep by sweep.
namespace Agilent.SA.Measurements.Rtsa
{
    using System;

    /// <summary>
    /// The density histogram of the traces since the last clear, with its lock and edition.
    /// </summary>
    public class RtsaResults
    {
        private readonly object m_syncroot = new object();
        private readonly RtsaHistogram m_histogram;
        private readonly float[] m_cellPoints;
        private readonly float[] m_columnPoints;
        private readonly bool[] m_hit;
        private ulong m_editionUncleared;

        /// <summary>
        /// Empty results of width frequency columns and height amplitude rows.
        /// </summary>
        public RtsaResults(int width, int height)
        {
            m_histogram = new RtsaHistogram(width, height);
            m_cellPoints = new float[width * height];
            m_columnPoints = new float[width];
            m_hit = new bool[width * height];
        }

        /// <summary>The density and brightness maps.</summary>
        public RtsaHistogram Histogram
        {
            get { return m_histogram; }
        }

        /// <summary>Held while the maps are written or read.</summary>
        public object Syncroot
        {
            get { return m_syncroot; }
        }

        /// <summary>Counts every change of the maps, clears included.</summary>
        public ulong EditionUncleared
        {
            get { return m_editionUncleared; }
        }

        /// <summary>
        /// Adds one sweep. Trace point i falls in column i * Width / traceDbm.Length and in the row
        /// of its level: the top row ends at refLevel, each row is dbPerRow high. A cell's density
        /// is the share of its column's points since the last clear that fell in it. Cells hit now
        /// get full brightness; the others fade by sweepTime seconds out of a persistence of
        /// persistenceTime seconds (0: dark at once; infinity: never fade).
        /// </summary>
        public void Accumulate(double[] traceDbm, double refLevel, double dbPerRow, double sweepTime, double persistenceTime)
        {
            int width = m_histogram.Width;
            int height = m_histogram.Height;
            double bottom = refLevel - height * dbPerRow;
            bool fades = persistenceTime > 0.0 && !double.IsPositiveInfinity(persistenceTime);
            float full = fades ? (float)persistenceTime : 1.0f;

            lock (m_syncroot)
            {
                float[] density = m_histogram.DensityMap.InnerArray();
                float[] bright = m_histogram.BrightMap.InnerArray();
                Array.Clear(m_hit, 0, m_hit.Length);

                for (int i = 0; i < traceDbm.Length; i++)
                {
                    int column = (int)((long)i * width / traceDbm.Length);
                    m_columnPoints[column]++;
                    double row = Math.Floor((traceDbm[i] - bottom) / dbPerRow);
                    if (row >= 0 && row < height)
                    {
                        int cell = (int)row * width + column;
                        m_cellPoints[cell]++;
                        m_hit[cell] = true;
                    }
                }

                for (int cell = 0; cell < density.Length; cell++)
                {
                    float points = m_columnPoints[cell % width];
                    density[cell] = points > 0 ? m_cellPoints[cell] / points : 0.0f;
                    if (m_hit[cell])
                    {
                        bright[cell] = full;
                    }
                    else if (persistenceTime <= 0.0)
                    {
                        bright[cell] = 0.0f;
                    }
                    else if (fades)
                    {
                        bright[cell] = Math.Max(0.0f, bright[cell] - (float)sweepTime);
                    }
                }
                m_editionUncleared++;
            }
        }

        /// <summary>
        /// Empties the histogram, as the engine does when a measurement restarts.
        /// </summary>
        public void Clear()
        {
            lock (m_syncroot)
            {
                Array.Clear(m_cellPoints, 0, m_cellPoints.Length);
                Array.Clear(m_columnPoints, 0, m_columnPoints.Length);
                Array.Clear(m_histogram.DensityMap.InnerArray(), 0, m_cellPoints.Length);
                Array.Clear(m_histogram.BrightMap.InnerArray(), 0, m_cellPoints.Length);
                m_editionUncleared++;
            }
        }
    }
}
