using System;
using System.Diagnostics;
using Keysight.NativeMemory.Arrays;

namespace Agilent.SA.Utils
{
    /// <summary>
    /// The image buffer of a gram: up to depth scans (rows) of width values each, kept oldest
    /// first. Scan 0 is the oldest row held, <see cref="Scan"/> the newest. A new row is made with
    /// <see cref="PushScan"/> (dropping the oldest when the buffer is full) and filled with
    /// <see cref="AddScan"/>.
    /// </summary>
    public class DataVector
    {
        private readonly double[][] m_rows;
        private readonly int[] m_lengths;
        private readonly int[] m_ids;
        private readonly double[] m_times;
        private readonly int m_width;
        private readonly Stopwatch m_clock = new Stopwatch();
        private int m_first;
        private int m_count;
        private int m_scan = -1;
        private int m_nextId;

        /// <summary>
        /// Creates an empty buffer of depth rows, each width values wide.
        /// </summary>
        public DataVector(int depth, int width)
        {
            depth = Math.Max(1, depth);
            m_width = Math.Max(1, width);
            m_rows = new double[depth][];
            m_lengths = new int[depth];
            m_ids = new int[depth];
            m_times = new double[depth];
        }

        /// <summary>Number of rows the buffer holds at most.</summary>
        public int Depth
        {
            get { return m_rows.Length; }
        }

        /// <summary>Number of values a row holds at most.</summary>
        public int Width
        {
            get { return m_width; }
        }

        /// <summary>
        /// The current scan: the newest row after <see cref="PushScan"/>, -1 when empty.
        /// </summary>
        public int Scan
        {
            get { return m_scan; }
            set { m_scan = Math.Min(value, m_count - 1); }
        }

        /// <summary>
        /// Number of rows held; setting a smaller number drops the oldest rows.
        /// </summary>
        public int Scans
        {
            get { return m_count; }
            set
            {
                int keep = Math.Max(0, Math.Min(value, m_count));
                m_first = (m_first + m_count - keep) % m_rows.Length;
                m_count = keep;
                m_scan = m_count - 1;
            }
        }

        /// <summary>Identifier of the newest row; each pushed row takes the next number.</summary>
        public int ScanId
        {
            get { return m_nextId - 1; }
        }

        /// <summary>
        /// Shifts the rows down by one: a new empty (NaN) row becomes the newest scan, and when the
        /// buffer is full the oldest row is dropped.
        /// </summary>
        public void PushScan()
        {
            if (m_count == 0)
            {
                m_clock.Restart();
            }
            int slot;
            if (m_count < m_rows.Length)
            {
                slot = (m_first + m_count) % m_rows.Length;
                m_count++;
            }
            else
            {
                slot = m_first;
                m_first = (m_first + 1) % m_rows.Length;
            }
            if (m_rows[slot] == null)
            {
                m_rows[slot] = new double[m_width];
            }
            for (int i = 0; i < m_width; i++)
            {
                m_rows[slot][i] = double.NaN;
            }
            m_lengths[slot] = 0;
            m_ids[slot] = m_nextId++;
            m_times[slot] = m_clock.Elapsed.TotalSeconds;
            m_scan = m_count - 1;
        }

        /// <summary>
        /// Writes data into a row held (as many values as fit the width).
        /// </summary>
        public void AddScan(DoubleArray data, int scan)
        {
            if (data == null || scan < 0 || scan >= m_count)
            {
                return;
            }
            int slot = Slot(scan);
            int n = Math.Min(data.Length, m_width);
            double[] row = m_rows[slot];
            for (int i = 0; i < n; i++)
            {
                row[i] = data[i];
            }
            m_lengths[slot] = n;
        }

        /// <summary>
        /// Empties the buffer.
        /// </summary>
        public void ClearScans()
        {
            m_first = 0;
            m_count = 0;
            m_scan = -1;
        }

        /// <summary>
        /// The values of a row (width long, NaN past the data written), or null for a scan not
        /// held.
        /// </summary>
        public Array DataAtScan(int scan)
        {
            if (scan < 0 || scan >= m_count)
            {
                return null;
            }
            return m_rows[Slot(scan)];
        }

        /// <summary>
        /// A copy of the values written into a row, or null for a scan not held.
        /// </summary>
        public Array DataAtScan2(int scan)
        {
            if (scan < 0 || scan >= m_count)
            {
                return null;
            }
            int slot = Slot(scan);
            double[] data = new double[m_lengths[slot]];
            Array.Copy(m_rows[slot], data, data.Length);
            return data;
        }

        /// <summary>
        /// The scan of the row with an identifier, or -1 when that row is no longer held.
        /// </summary>
        public int ScanAtId(int scanId)
        {
            for (int scan = 0; scan < m_count; scan++)
            {
                if (m_ids[Slot(scan)] == scanId)
                {
                    return scan;
                }
            }
            return -1;
        }

        /// <summary>
        /// When the row a trace marker points at was pushed, in seconds after the first row; the
        /// marker counts rows back from the newest (1 = newest). NaN when no such row is held.
        /// </summary>
        public double MarkerTimeQuery(int traceMarker)
        {
            int scan = m_count - traceMarker;
            if (traceMarker < 1 || scan < 0)
            {
                return double.NaN;
            }
            return m_times[Slot(scan)];
        }

        private int Slot(int scan)
        {
            return (m_first + scan) % m_rows.Length;
        }
    }
}
