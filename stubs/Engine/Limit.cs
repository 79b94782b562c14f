// Stand-in for the engine's limit line: its points, margin and the result of testing a trace.
namespace Agilent.SA.GPSA
{
    using System;

    /// <summary>
    /// One limit line, built from the limit state, and its test against its trace.
    /// </summary>
    public class Limit
    {
        private readonly SweptSpectrum m_spectrum = new SweptSpectrum();

        /// <summary>True when the limit is on.</summary>
        public bool On { get; set; }

        /// <summary>Set when the limit's points or state changed since the display drew it.</summary>
        public bool Changed { get; set; } = true;

        /// <summary>True for an upper limit, false for a lower one.</summary>
        public bool Upper { get; set; }

        /// <summary>Index of the tested trace, from 0.</summary>
        public int TraceNum { get; set; }

        /// <summary>Margin in dB; 0 is none.</summary>
        public double Margin { get; set; }

        /// <summary>The margin line: the limit moved inwards by the margin.</summary>
        public double[] MarginY { get; private set; } = new double[0];

        /// <summary>Result of the last test.</summary>
        public LimitPassEnum PassFail { get; set; }

        /// <summary>The limit line's points.</summary>
        public ISpectrum Spectrum
        {
            get { return m_spectrum; }
        }

        /// <summary>
        /// Sets the limit's points, shifted by an offset in dB, and its margin line.
        /// </summary>
        public void SetPoints(double[] x, double[] y, double offset)
        {
            int n = Math.Min(x.Length, y.Length);
            m_spectrum.Resize(n);
            MarginY = new double[n];
            for (int i = 0; i < n; i++)
            {
                m_spectrum.X[i] = x[i];
                m_spectrum.Y[i] = y[i] + offset;
                MarginY[i] = m_spectrum.Y[i] + (Upper ? -Margin : Margin);
            }
            m_spectrum.NumValidPoints = n;
        }

        /// <summary>
        /// Tests a trace: a point beyond the line fails, one beyond the margin line is within the
        /// margin. Points outside the line's X range are not tested.
        /// </summary>
        public void Test(ISpectrum trace)
        {
            PassFail = LimitPassEnum.Pass;
            for (int i = 0; i < trace.NumValidPoints; i++)
            {
                double limit = Interpolate(m_spectrum.X, m_spectrum.Y, trace.X[i]);
                if (double.IsNaN(limit))
                {
                    continue;
                }
                double past = Upper ? trace.Y[i] - limit : limit - trace.Y[i];
                if (past > 0)
                {
                    PassFail = LimitPassEnum.Fail;
                    return;
                }
                if (Margin > 0 && past > -Margin)
                {
                    PassFail = LimitPassEnum.Margin;
                }
            }
        }

        /// <summary>
        /// The line's Y at x, linear between points; NaN outside the line.
        /// </summary>
        public static double Interpolate(double[] xs, double[] ys, double x)
        {
            for (int i = 1; i < xs.Length; i++)
            {
                if (x >= xs[i - 1] && x <= xs[i])
                {
                    double width = xs[i] - xs[i - 1];
                    return width <= 0 ? ys[i] : ys[i - 1] + (ys[i] - ys[i - 1]) * (x - xs[i - 1]) / width;
                }
            }
            return double.NaN;
        }
    }
}
