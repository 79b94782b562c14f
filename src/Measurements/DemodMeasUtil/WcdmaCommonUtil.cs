namespace Agilent.SA.Measurements.DemodMeasUtil
{
    using System;

    /// <summary>
    /// Helpers shared by the W-CDMA result views.
    /// </summary>
    public static class WcdmaCommonUtil
    {
        /// <summary>
        /// Makes the array hold exactly size elements, reusing it when it already does.
        /// </summary>
        public static void AllocateArray(ref double[] array, int size)
        {
            if (array == null || array.Length != size)
            {
                array = new double[size];
            }
        }

        /// <summary>
        /// The value, or 0 when it is negative.
        /// </summary>
        public static double ClipAsPositive(double value)
        {
            return value < 0.0 ? 0.0 : value;
        }

        /// <summary>
        /// One hex digit for a value of 0 to 15; "X" for any other value (a symbol with an unknown
        /// bit).
        /// </summary>
        public static string GetHexDigit(int value, bool isUpperCase)
        {
            if (value < 0 || value > 0xF)
            {
                return "X";
            }
            return value.ToString(isUpperCase ? "X" : "x");
        }

        /// <summary>
        /// Two hex digits for a value of 0 to 255; "XX" for any other value (a symbol with an
        /// unknown bit).
        /// </summary>
        public static string GetHexMultiDigits(int value, bool isUpperCase)
        {
            if (value < 0 || value > 0xFF)
            {
                return "XX";
            }
            return value.ToString(isUpperCase ? "X2" : "x2");
        }
    }
}
