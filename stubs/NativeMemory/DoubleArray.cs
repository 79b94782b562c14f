// Stands in for Keysight.NativeMemory.Arrays.DoubleArray, an array of doubles held in native
// memory: here a managed array with the same members.
namespace Keysight.NativeMemory.Arrays
{
    /// <summary>
    /// A fixed-length array of doubles that is released with Dispose.
    /// </summary>
    public class DoubleArray : System.IDisposable
    {
        private double[] m_values;

        /// <summary>Creates an array of zeros.</summary>
        public DoubleArray(int length)
        {
            m_values = new double[length];
        }

        /// <summary>Number of elements; 0 once disposed.</summary>
        public int Length
        {
            get { return m_values.Length; }
        }

        /// <summary>One element.</summary>
        public double this[int index]
        {
            get { return m_values[index]; }
            set { m_values[index] = value; }
        }

        /// <summary>Releases the elements.</summary>
        public void Dispose()
        {
            m_values = new double[0];
        }
    }
}
