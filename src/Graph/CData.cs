namespace Agilent.SA.Graph
{
    /// <summary>
    /// The limit links of every trace slot.
    /// </summary>
    public class CData
    {
        private CDataItem[] m_items;

        /// <summary>Creates links for a number of slots.</summary>
        public CData(int count)
        {
            m_items = new CDataItem[count];
            for (int i = 0; i < count; i++)
            {
                m_items[i] = new CDataItem();
            }
        }

        /// <summary>Links of one slot.</summary>
        public CDataItem this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>Whether data is drawn as soon as it is set.</summary>
        public bool IsDrawOnDataSet { get; set; }

        /// <summary>Removes all links.</summary>
        public void Clear()
        {
            foreach (CDataItem item in m_items)
            {
                item.Clear();
            }
        }
    }
}
