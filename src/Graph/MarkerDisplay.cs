using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The markers of a graph.
    /// </summary>
    public class MarkerDisplay
    {
        private MarkerItem[] m_items;

        /// <summary>Creates markers numbered from 1.</summary>
        public MarkerDisplay(int count)
        {
            m_items = new MarkerItem[count];
            for (int i = 0; i < count; i++)
            {
                m_items[i] = new MarkerItem(i + 1);
            }
            SelectedMarkerNum = 1;
        }

        /// <summary>The markers.</summary>
        public MarkerItem[] Items
        {
            get { return m_items; }
        }

        /// <summary>One marker.</summary>
        public MarkerItem this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>Number of the selected marker, from 1.</summary>
        public int SelectedMarkerNum { get; set; }

        /// <summary>
        /// Draws the first count markers.
        /// </summary>
        public void Draw(CoordMap m, Graphics g, Color color, int count)
        {
            using (Font font = new Font("Arial", 8f))
            {
                for (int i = 0; i < count && i < m_items.Length; i++)
                {
                    m_items[i].Draw(m, g, color, font, i == SelectedMarkerNum - 1);
                }
            }
        }
    }
}
