namespace Agilent.SA.Graph
{
    /// <summary>
    /// The limit and margin slots linked to one trace; -1 means none. Where the trace lies past
    /// a linked limit it is drawn in the alternate colour, past a margin in the margin colour.
    /// </summary>
    public class CDataItem
    {
        /// <summary>Creates an item with no links.</summary>
        public CDataItem()
        {
            Clear();
        }

        /// <summary>Slot of the lower limit.</summary>
        public int AltLimitTraceLower { get; set; }

        /// <summary>Slot of the upper limit.</summary>
        public int AltLimitTraceUpper { get; set; }

        /// <summary>Slot of the lower margin.</summary>
        public int MgnTraceLower { get; set; }

        /// <summary>Slot of the upper margin.</summary>
        public int MgnTraceUpper { get; set; }

        /// <summary>Removes all links.</summary>
        public void Clear()
        {
            AltLimitTraceLower = AltLimitTraceUpper = MgnTraceLower = MgnTraceUpper = -1;
        }
    }
}
