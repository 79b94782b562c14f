// Stand-in for the measurement engine's user trace.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// One of the traces the user sees: whether it is shown and updated, and its data.
    /// </summary>
    public class UserTrace
    {
        private readonly SweptSpectrum m_data = new SpectrumCollection();

        /// <summary>True when the trace is shown.</summary>
        public bool Display { get; set; }

        /// <summary>True when each sweep writes the trace; false holds it.</summary>
        public bool Update { get; set; }

        /// <summary>The trace's result.</summary>
        public ISpectrum Result
        {
            get { return m_data; }
        }

        /// <summary>The trace's output as the display reads it.</summary>
        public ITimePlots Output
        {
            get { return m_data; }
        }

        /// <summary>The data the engine writes.</summary>
        internal SweptSpectrum Data
        {
            get { return m_data; }
        }
    }
}
