using Agilent.SA.Utils;
using System;
using Keysight.SA.Data;
using Keysight.SA.Utilities;

namespace Agilent.SA.Measurements.LogPlot
{
    public class SoftPanelUtils
    {
        /// <summary>
        /// Formats and returns the supplemental annotation for AM Rejection soft panel. The input label
        /// would at most be the prefix to the textview/keypad label, and return value of this method would
        /// be the full label including the frequency. Cannot return formatted frequency string, as the
        /// label and value would be displayed on screen by the same parameter.
        /// For example, label = Offset, returns Offset(10 kHz)
        /// </summary>
        /// <param name="amRejectionOffset">Configured AM Rejection Offset</param>
        /// <param name="label">Label to be prefixed, ready to display</param>
        /// <returns></returns>
        public static string GetSupplementalTextForAmRejection(IFrequencyParameter amRejectionOffset, string label)
        {
            // Digit count is the decimal exponent minus 5, so 10 kHz (exponent 4) gives -1. An
            // offset of zero or less gives a non-finite log, and converting that to int is
            // undefined.
            int numDigits = (int)((Math.Floor(Math.Log10(amRejectionOffset.Value))) - 5.0);
            string freq = NumericStringFormatter.ToFrequencyDigitsString(amRejectionOffset.Value, numDigits, false);
            // The frequency is bracketed after the label.
            return label + "(" + freq + ")";
        }
    }
}
