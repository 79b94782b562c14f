// Stand-in for the engine's amplitude correction handler, built from the correction state.
namespace Agilent.SA.GPSA
{
    using Keysight.Ccl.Api.UI;
    using Keysight.SA.Data;

    /// <summary>
    /// A set of amplitude corrections read from the state keys "&lt;prefix&gt;State",
    /// "&lt;prefix&gt;FreqData" and "&lt;prefix&gt;AmplData".
    /// </summary>
    public class AmpcorHandler : IAmpcorHandler, IMPAdapterAmpcorHandler
    {
        private readonly Ampcor[] m_corrections;

        /// <summary>Creates a number of corrections without points.</summary>
        public AmpcorHandler(int count)
        {
            m_corrections = new Ampcor[count];
            for (int i = 0; i < count; i++)
            {
                m_corrections[i] = new Ampcor();
            }
        }

        /// <summary>A correction, from 0.</summary>
        public Ampcor this[int index]
        {
            get { return m_corrections[index]; }
        }

        IMPAdapterAmpcor IMPAdapterAmpcorHandler.this[int index]
        {
            get { return m_corrections[index]; }
        }

        /// <summary>
        /// Reads each correction's state and points from the state keys of the prefix.
        /// </summary>
        public void Load(IDataDictionary state, string prefix)
        {
            IBooleanParameterArray on = state.SafeGet<IBooleanParameterArray>(prefix + "State");
            IListParameterArray freq = state.SafeGet<IListParameterArray>(prefix + "FreqData");
            IListParameterArray ampl = state.SafeGet<IListParameterArray>(prefix + "AmplData");
            for (int i = 0; on != null && i < m_corrections.Length && i < on.Size; i++)
            {
                m_corrections[i].On = on[i].Value;
                m_corrections[i].SetPoints(ToArray(freq[i].Value), ToArray(ampl[i].Value));
            }
        }

        private static double[] ToArray(ListValue list)
        {
            return list == null ? null : (double[])list.ToArray();
        }

        /// <summary>
        /// The sum of the corrections that are on at a frequency.
        /// </summary>
        public double At(double frequency)
        {
            double sum = 0.0;
            foreach (Ampcor correction in m_corrections)
            {
                sum += correction.At(frequency);
            }
            return sum;
        }
    }
}
