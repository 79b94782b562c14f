// Stand-in for the engine's amplitude correction: a table of frequency and correction points.
namespace Agilent.SA.GPSA
{
    using System;

    /// <summary>
    /// One amplitude correction table and whether the sweep applies it.
    /// </summary>
    public class Ampcor : IMPAdapterAmpcor
    {
        private SweptSpectrum m_spectrum;

        /// <summary>True when the sweep adds the correction to the traces.</summary>
        public bool On { get; set; }

        /// <inheritdoc/>
        public ISpectrum Spectrum
        {
            get { return m_spectrum; }
        }

        /// <summary>
        /// Sets the points; no points leave the correction without a spectrum.
        /// </summary>
        public void SetPoints(double[] x, double[] y)
        {
            int n = x == null || y == null ? 0 : Math.Min(x.Length, y.Length);
            if (n == 0)
            {
                m_spectrum = null;
                return;
            }
            m_spectrum = new SweptSpectrum();
            m_spectrum.Resize(n);
            Array.Copy(x, m_spectrum.X, n);
            Array.Copy(y, m_spectrum.Y, n);
            m_spectrum.NumValidPoints = n;
        }

        /// <summary>
        /// The correction at a frequency: linear between points, the end values beyond them, 0
        /// when off or without points.
        /// </summary>
        public double At(double frequency)
        {
            if (!On || m_spectrum == null)
            {
                return 0.0;
            }
            double[] x = m_spectrum.X;
            double[] y = m_spectrum.Y;
            if (frequency <= x[0])
            {
                return y[0];
            }
            if (frequency >= x[x.Length - 1])
            {
                return y[y.Length - 1];
            }
            return Limit.Interpolate(x, y, frequency);
        }
    }
}
