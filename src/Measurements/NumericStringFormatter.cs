namespace Agilent.SA.Measurements
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Number texts of the measurement readouts, always with '.' as the decimal separator.
    /// </summary>
    public static class NumericStringFormatter
    {
        private static readonly string[] s_freqUnits = { "Hz", "kHz", "MHz", "GHz", "THz" };

        /// <summary>
        /// The frequency unit a value is shown in: Hz, kHz, MHz, GHz or THz by its magnitude.
        /// </summary>
        public static string FreqUnitString(double frequency)
        {
            return s_freqUnits[FreqUnitIndex(frequency)];
        }

        /// <summary>
        /// Four significant digits, never fewer than the integer digits: -999 gives "-999.0".
        /// </summary>
        public static string ToFourDigitsString(double value)
        {
            int integerDigits = Math.Abs(value) < 1.0 ? 1 : (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
            return value.ToString("F" + Math.Max(0, 4 - integerDigits), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Four significant digits, the frequency scaled to its <see cref="FreqUnitString"/> when
        /// isFrequency is set; NaN gives "---".
        /// </summary>
        public static string ToFourDigitsStringWithNanHandling(double value, bool isFrequency)
        {
            if (double.IsNaN(value))
            {
                return "---";
            }
            return ToFourDigitsString(isFrequency ? ScaleFrequency(value) : value);
        }

        /// <summary>
        /// A number of significant digits, never fewer than the integer digits; the frequency scaled
        /// to its <see cref="FreqUnitString"/> when isFrequency is set.
        /// </summary>
        public static string ToDigitsString(double value, int digits, bool isFrequency)
        {
            double scaled = isFrequency ? ScaleFrequency(value) : value;
            int integerDigits = Math.Abs(scaled) < 1.0 ? 1 : (int)Math.Floor(Math.Log10(Math.Abs(scaled))) + 1;
            return scaled.ToString("F" + Math.Max(0, digits - integerDigits), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A frequency in its <see cref="FreqUnitString"/> with the unit, to a resolution of
        /// 10^resolutionExponent Hz; trailing zeros are dropped unless keepTrailingZeros is set, so
        /// 10 kHz at -1 gives "10 kHz".
        /// </summary>
        public static string ToFrequencyDigitsString(double frequency, int resolutionExponent, bool keepTrailingZeros)
        {
            int unitIndex = FreqUnitIndex(frequency);
            string text = ScaleFrequency(frequency).ToString("F" + Math.Max(0, 3 * unitIndex - resolutionExponent), CultureInfo.InvariantCulture);
            if (!keepTrailingZeros && text.Contains("."))
            {
                text = text.TrimEnd('0').TrimEnd('.');
            }
            return text + " " + s_freqUnits[unitIndex];
        }

        private static double ScaleFrequency(double frequency)
        {
            return frequency / Math.Pow(1000.0, FreqUnitIndex(frequency));
        }

        private static int FreqUnitIndex(double frequency)
        {
            double magnitude = Math.Abs(frequency);
            int index = magnitude < 1.0 ? 0 : (int)Math.Floor(Math.Log10(magnitude) / 3.0);
            return Math.Max(0, Math.Min(s_freqUnits.Length - 1, index));
        }
    }
}
