using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The trace slots of a graph.
    /// </summary>
    public class TraceCollection
    {
        private BasicTrace[] m_items;

        /// <summary>Creates the slots.</summary>
        public TraceCollection(BasicTrace[] items)
        {
            m_items = items;
        }

        /// <summary>The slots.</summary>
        public BasicTrace[] Items
        {
            get { return m_items; }
        }

        /// <summary>One slot.</summary>
        public BasicTrace this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>Number of slots.</summary>
        public int Count
        {
            get { return m_items.Length; }
        }

        /// <summary>Drops the points of every slot.</summary>
        public void ReleaseResources()
        {
            foreach (BasicTrace trace in m_items)
            {
                trace.RawData.ReSize(0);
                trace.NumValidPoints = 0;
            }
        }

        /// <summary>The normal colour of every slot.</summary>
        public Color[] GetTraceColors()
        {
            return System.Array.ConvertAll(m_items, t => t.NormalColor);
        }

        /// <summary>The view colour of every slot.</summary>
        public Color[] GetTraceDimColors()
        {
            return System.Array.ConvertAll(m_items, t => t.ViewColor);
        }
    }
}
