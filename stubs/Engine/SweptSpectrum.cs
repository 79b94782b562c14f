// Stand-in for the measurement engine's trace data: the result and output of one trace.
namespace Agilent.SA.GPSA
{
    using Keysight.NativeMemory.Arrays;

    /// <summary>
    /// The points of one trace as the engine last swept them; one slot.
    /// </summary>
    public class SweptSpectrum : ISpectrum, ITimePlots
    {
        private DoubleArray m_yArray = new DoubleArray(0);

        /// <inheritdoc/>
        public double[] X { get; private set; } = new double[0];

        /// <inheritdoc/>
        public double[] Y { get; private set; } = new double[0];

        /// <inheritdoc/>
        public double[] Freq { get; private set; } = new double[0];

        /// <inheritdoc/>
        public double[] Time { get; private set; } = new double[0];

        /// <inheritdoc/>
        public int NumPoints
        {
            get { return X.Length; }
        }

        /// <inheritdoc/>
        public int NumValidPoints { get; set; }

        /// <inheritdoc/>
        public bool IsFreqDomain { get; set; } = true;

        /// <inheritdoc/>
        public virtual int SlotNumber
        {
            get { return 0; }
        }

        /// <summary>
        /// Sizes the arrays for a number of points; the data is kept when the size is unchanged.
        /// </summary>
        public void Resize(int points)
        {
            if (X.Length != points)
            {
                X = new double[points];
                Y = new double[points];
                Freq = new double[points];
                Time = new double[points];
                m_yArray.Dispose();
                m_yArray = new DoubleArray(points);
                NumValidPoints = 0;
            }
        }

        /// <summary>
        /// Copies Y into the slot the display reads.
        /// </summary>
        public virtual void Publish()
        {
            for (int i = 0; i < Y.Length; i++)
            {
                m_yArray[i] = Y[i];
            }
            NumValidPoints = Y.Length;
        }

        /// <inheritdoc/>
        public virtual DoubleArray FindYArrayFromZIndex(int zIndex)
        {
            return m_yArray;
        }
    }
}
