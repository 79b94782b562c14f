namespace Keysight.SA.Data
{
    using System;
    using Agilent.SA.GPSA;

    /// <summary>
    /// Chooses how many significant digits an X readout shows, from the point spacing of the
    /// spectrum it was read on.
    /// </summary>
    public static class XSigDigits
    {
        /// <summary>
        /// Sets the parameter's format to the "A" format with enough digits to tell two
        /// neighbouring points apart, in Hz on a frequency axis and in s on a time axis.
        /// </summary>
        public static void Format(ISpectrum spectrum, ITimeFreqParameter parameter)
        {
            int digits = 4;
            int n = spectrum.NumPoints;
            if (n > 1)
            {
                double first = spectrum.X[0];
                double step = Math.Abs(spectrum.X[n - 1] - first) / (n - 1);
                double largest = Math.Max(Math.Abs(first), Math.Abs(spectrum.X[n - 1]));
                if (step > 0 && largest > 0)
                {
                    digits = Math.Max(digits, (int)Math.Ceiling(Math.Log10(largest / step)) + 1);
                }
            }
            digits = Math.Min(digits, 12);
            parameter.FormatString = "{0:A" + digits + "}" + (spectrum.IsFreqDomain ? "Hz" : "s");
        }
    }
}
