using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The N dB points of every marker; only the selected marker's are drawn.
    /// </summary>
    public class NdBPointDisplay
    {
        private NdBPointItem[] m_items;

        /// <summary>Creates the points of count markers.</summary>
        public NdBPointDisplay(int count)
        {
            m_items = new NdBPointItem[count];
            for (int i = 0; i < count; i++)
            {
                m_items[i] = new NdBPointItem();
            }
        }

        /// <summary>The points of each marker.</summary>
        public NdBPointItem[] Items
        {
            get { return m_items; }
        }

        /// <summary>Number of markers.</summary>
        public int Count
        {
            get { return m_items.Length; }
        }

        /// <summary>Number of the selected marker, from 1.</summary>
        public int Selected { get; set; }

        /// <summary>Draws the selected marker's points.</summary>
        public void Draw(CoordMap m, Graphics g, Color color)
        {
            if (Selected < 1 || Selected > m_items.Length)
            {
                return;
            }
            using (Font font = new Font("Arial", 8f))
            {
                m_items[Selected - 1].Draw(m, g, color, font);
            }
        }
    }
}
