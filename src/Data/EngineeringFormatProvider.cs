namespace Keysight.SA.Data
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Formats numbers under the "A" format: engineering notation with an SI prefix. "A4" gives
    /// four significant digits, never fewer than the integer digits, followed by a space and the
    /// prefix, so "{0:A4}Hz" shows 1.5e9 as "1.500 GHz" and 200 as "200.0 Hz". Other formats pass
    /// to the invariant culture.
    /// </summary>
    public class EngineeringFormatProvider : IFormatProvider, ICustomFormatter
    {
        private static readonly string[] s_prefixes = { "f", "p", "n", "µ", "m", "", "k", "M", "G", "T", "P" };

        /// <summary>The shared instance.</summary>
        public static readonly EngineeringFormatProvider Instance = new EngineeringFormatProvider();

        /// <inheritdoc/>
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        /// <inheritdoc/>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format != null && format.StartsWith("A") && arg is IConvertible && !(arg is string) && !(arg is Enum))
            {
                int digits;
                if (!int.TryParse(format.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out digits))
                {
                    digits = 4;
                }
                return ToEngineering(Convert.ToDouble(arg, CultureInfo.InvariantCulture), digits);
            }
            IFormattable formattable = arg as IFormattable;
            return formattable != null ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A value in engineering notation with a number of significant digits: mantissa, space,
        /// SI prefix.
        /// </summary>
        public static string ToEngineering(double value, int digits)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture) + " ";
            }
            int exponent = value == 0.0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3.0) * 3;
            exponent = Math.Max(-15, Math.Min(15, exponent));
            double mantissa = value / Math.Pow(10.0, exponent);
            int decimals = Math.Max(0, digits - IntegerDigits(mantissa));
            mantissa = Math.Round(mantissa, decimals);
            if (Math.Abs(mantissa) >= 1000.0 && exponent < 15)
            {
                // Rounding carried into the next prefix, e.g. 999.96 k at four digits.
                exponent += 3;
                mantissa /= 1000.0;
                decimals = Math.Max(0, digits - IntegerDigits(mantissa));
            }
            return mantissa.ToString("F" + decimals, CultureInfo.InvariantCulture) + " " + s_prefixes[exponent / 3 + 5];
        }

        private static int IntegerDigits(double mantissa)
        {
            double magnitude = Math.Abs(mantissa);
            return magnitude < 1.0 ? 1 : (int)Math.Floor(Math.Log10(magnitude)) + 1;
        }
    }
}
