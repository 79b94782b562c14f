// Plain stand-in for the measurement engine's real-time density histogram: one density and one
// brightness value per (frequency, amplitude) cell, row 0 the lowest amplitude.
namespace Agilent.SA.Measurements.Rtsa
{
    using Agilent.Common.MemoryManager;

    /// <summary>
    /// Density and brightness maps, Width cells per row, Height rows; cell (column, row) is
    /// element row * Width + column.
    /// </summary>
    public class RtsaHistogram
    {
        private readonly int m_width;
        private readonly int m_height;
        private readonly ArraySegmentEx<float> m_densityMap;
        private readonly ArraySegmentEx<float> m_brightMap;

        /// <summary>
        /// Empty maps of width columns and height rows.
        /// </summary>
        public RtsaHistogram(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_densityMap = new ArraySegmentEx<float>(new float[width * height], 0);
            m_brightMap = new ArraySegmentEx<float>(new float[width * height], 0);
        }

        /// <summary>Number of amplitude rows.</summary>
        public int Height
        {
            get { return m_height; }
        }

        /// <summary>Number of frequency columns.</summary>
        public int Width
        {
            get { return m_width; }
        }

        /// <summary>Share of a column's trace points that fell in each cell, 0 to 1.</summary>
        public ArraySegmentEx<float> DensityMap
        {
            get { return m_densityMap; }
        }

        /// <summary>
        /// Brightness of each cell: with a finite persistence time the seconds of glow left
        /// (full = the persistence time), otherwise 1 for full and 0 for dark.
        /// </summary>
        public ArraySegmentEx<float> BrightMap
        {
            get { return m_brightMap; }
        }
    }
}
