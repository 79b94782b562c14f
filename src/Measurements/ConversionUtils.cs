using System;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UnitConversions;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements
{
    public class ConversionUtils
    {
        /// <summary>
        /// Converts the index number to its corresponding excel column name.
        /// </summary>
        /// <param name="index">Zero-based index of the column.</param>
        /// <returns>Name of the column as per excel numbering standards. (0 => A, 1 => B, 26 => AA, 701 => ZZ, ...)</returns>
        public static string ConvertIndexNumberToColumnName(int index)
        {
            string columnName = "";
            do
            {
                columnName = Convert.ToChar(index % 26 + 0x41).ToString() + columnName;
                index = index / 26 - 1;
            }
            while (index != -1);

            return columnName;
        }

        /// <summary>
        /// Converts a value (power expressed in dB on log scale) to power value on specified Y scale for TOI.
        /// Note: Log Scale of Power dBm to dB
        /// </summary>
        /// <param name="logValue">Y value in log scale (dB).</param>
        /// <param name="YScaleType">Scale linear(mv) or logarithmic (dB)</param>
        /// <param name="impedance">Analyzer Source input impedance </param>
        /// <returns>Power in linear (mV) or Log (dB) scale</returns>
        public static double ConvertYScaleValue(double logValue, ScaleType yScaleType, IImpedanceParameter impedance)
        {
            double yScaleValue = logValue;
            // The value is converted only for a linear scale with a known impedance; otherwise the
            // dBm value is returned unchanged.
            if ((yScaleType == ScaleType.Linear) && (impedance != null))
            {
                yScaleValue = ConvertAmplitudeAndPower.DbmToVrms(logValue, impedance.Value);
            }
            return yScaleValue;
        }

        /// <summary>
        /// Converts the Y Scale value in Log or Linear Scale to LOG Scale
        /// </summary>
        /// <param name="yScaleValue">Y value</param>
        /// <param name="yScaleType">Scale linear(mv) or logarithmic (dB)</param>
        /// <param name="impedance">Analyzer Source input impedance</param>
        /// <returns>Power in Log scale (dB)</returns>
        public static double ConvertBackYScaleValue(double yScaleValue, ScaleType yScaleType, IImpedanceParameter impedance)
        {
            // Inverse of ConvertYScaleValue; the same conditions apply, so linear values with no
            // impedance are returned as they are.
            if ((yScaleType == ScaleType.Linear) && (impedance != null))
            {
                yScaleValue = ConvertAmplitudeAndPower.VrmsToDbm(yScaleValue, impedance.Value);
            }
            return yScaleValue;
        }

      
    }
}
