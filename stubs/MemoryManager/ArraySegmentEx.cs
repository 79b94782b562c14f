// Small working replacement for the outside library Agilent.Common.MemoryManager: a segment of an
// array that hands out the array it lies in and where it starts.
namespace Agilent.Common.MemoryManager
{
    /// <summary>
    /// The elements of an array from InnerLowerBound on.
    /// </summary>
    public class ArraySegmentEx<T>
    {
        private readonly T[] m_array;
        private readonly int m_offset;

        /// <summary>
        /// The segment of array that starts at offset.
        /// </summary>
        public ArraySegmentEx(T[] array, int offset)
        {
            m_array = array;
            m_offset = offset;
        }

        /// <summary>Index in the inner array of the segment's first element.</summary>
        public int InnerLowerBound
        {
            get { return m_offset; }
        }

        /// <summary>The array the segment lies in (not a copy).</summary>
        public T[] InnerArray()
        {
            return m_array;
        }
    }
}
