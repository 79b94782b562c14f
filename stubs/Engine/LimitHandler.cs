// Stand-in for the engine's set of limit lines.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The limit lines of the measurement and whether they are tested.
    /// </summary>
    public class LimitHandler
    {
        private readonly Limit[] m_limits;

        /// <summary>Creates a number of limits, all off.</summary>
        public LimitHandler(int count)
        {
            m_limits = new Limit[count];
            for (int i = 0; i < count; i++)
            {
                m_limits[i] = new Limit();
            }
        }

        /// <summary>Number of limits.</summary>
        public int Length
        {
            get { return m_limits.Length; }
        }

        /// <summary>A limit, from 0.</summary>
        public Limit this[int index]
        {
            get { return m_limits[index]; }
        }

        /// <summary>True when the limits are tested against the traces.</summary>
        public bool TestLimits { get; set; }
    }
}
