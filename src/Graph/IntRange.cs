namespace Agilent.SA.Graph
{
    /// <summary>
    /// A pixel range along one axis of the graticule.
    /// </summary>
    public class IntRange
    {
        /// <summary>First pixel (left or top).</summary>
        public int RangeBegin { get; set; }

        /// <summary>Last pixel (right or bottom).</summary>
        public int RangeEnd { get; set; }
    }
}
