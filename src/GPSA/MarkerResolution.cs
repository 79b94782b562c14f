/*
 * Turns marker positions into display strings. Frequency and amplitude values use plain ToString.
 * Time values are rounded to four significant digits, then scaled by MultTransform into the range
 * 1 to 1000 with a metric prefix. The result is padded to a fixed decimal layout and ends in the
 * prefix plus "s". One StringBuilder is reused for every call, and each call returns a new string.
 */
namespace Agilent.SA.GPSA
{
    using Agilent.SA.InstInterfaces;
    using System.Globalization;
    using System.Text;

    public class MarkerResolution
    {
        private MultTransform m_transform;
        private StringBuilder m_result;

        public MarkerResolution()
        {
            this.m_transform = new MultTransform();
            this.m_result = new StringBuilder(20);
        }

        public string XResFreq(double xVal)
        {
            return xVal.ToString();
        }

        public string XResTime(double xValue)
        {
            int digits = 4;
            // Rounds to four significant digits by printing and reparsing with the invariant
            // culture, for example 0.0025 stays 0.0025 before scaling.
            double roundedValue = double.Parse(xValue.ToString("G4", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            // Format works on the magnitude and sets the prefix read on the next line; the sign is
            // restored separately above the digits.
            double scaledValue = this.m_transform.Format(roundedValue);
            string prefix = this.m_transform.Unit;
            this.m_result.Remove(0, this.m_result.Length);
            if (xValue < 0.0)
            {
                this.m_result.Append("-");
            }
            // Subtracting one discounts the decimal point, so this branch pads values with fewer
            // than four digits: 0.0025 scales to 2.5, and "2.5" has two digits, so it prints as
            // "2.500". A value of 0.1234 scales to 123.4, which already has four digits and prints
            // as "123.4".
            if ((scaledValue.ToString("G4").Length - 1) < digits)
            {
                if (scaledValue < 10.0)
                {
                    this.m_result.Append(scaledValue.ToString("0.000"));
                }
                else if (scaledValue < 100.0)
                {
                    this.m_result.Append(scaledValue.ToString("00.00"));
                }
                else
                {
                    this.m_result.Append(scaledValue.ToString("000.0"));
                }
            }
            else
            {
                this.m_result.Append(scaledValue.ToString("G4"));
            }
            // The prefix comes before the seconds symbol, so 0.0025 gives "2.500 ms" and -0.0025
            // gives "-2.500 ms".
            this.m_result.Append(" " + prefix + "s");
            return this.m_result.ToString();
        }

        public string YRes(double yVal, Agilent.SA.Types.YUnitType yType, bool avgOn)
        {
            return yVal.ToString();
        }
    }
}
