/*
 * Static helpers for formatting results: stripping the unit from an amplitude's formatted text,
 * scaling a value to k, M or G with an optional Hz suffix, mapping amplitude units to their
 * display strings, and spotting inactive or NaN values. GetUnitTerminatedResult relies on
 * GetUnitString to find where the unit starts in the formatted text.
 */
using Keysight.SA.Data;

namespace Agilent.SA.MeasPresentationCommon
{
    public class SemUIUtils
    {
        /// <summary>
        /// Sentinel that IsInactiveOrNaN treats as "no value", the same as NaN.
        /// </summary>
        const double InactiveValue = -999.0;

        /// <summary>
        /// Returns the result's number as formatted by the unit conversion parameter, with the unit
        /// text cut off. It falls back to two decimals ("N2") when there is no conversion parameter
        /// or the unit string is not found after the value.
        /// </summary>
        public static string GetUnitTerminatedResult(IDoubleParameter result, IAmplitudeParameter unitConversionData, IAmplitudeUnitParameter yAxisUnit)
        {
            if (unitConversionData == null)
            {
                return result.Value.ToString("N2");
            }

            // Writing the value in makes FormattedValue render this result in the conversion
            // parameter's units.
            unitConversionData.Value = result.Value;
            string strResult = unitConversionData.FormattedValue;
            // IndexOf gives -1 when the unit is absent, which also takes the fallback branch
            // below.
            int unitIdx = strResult.IndexOf(GetUnitString(yAxisUnit.Value));
            // The unit follows the value, so a match at 0 is the empty string of an unlisted unit.
            if (unitIdx > 0)
            {
                // Keeps only the text before the unit, so the value stays and the unit and
                // everything after it are dropped.
                return strResult.Remove(unitIdx);
            }
            else
            {
                return result.Value.ToString("N2");
            }
        }

        /// <summary>
        /// Scales by magnitude, with the same bands for negative values: 2500000 gives outputValue
        /// 2.5 and unit " M", or " MHz" with suffixNeeded. A magnitude under 1000, or at 1e12 and
        /// above, is left unscaled with unit " ".
        /// </summary>
        public static void AddUnit(double inputValue, ref double outputValue, ref string unit, bool suffixNeeded)
        {
            if (1000000 > inputValue && inputValue >= 1000 || -1000000 < inputValue && inputValue <= -1000)
            {
                outputValue = inputValue / 1000;
                unit = " k";
            }
            else if (1000000000 > inputValue && inputValue >= 1000000 || -1000000000 < inputValue && inputValue <= -1000000)
            {
                outputValue = inputValue / 1000000;
                unit = " M";
            }
            else if (1000000000000 > inputValue && inputValue >= 1000000000 || -1000000000000 < inputValue && inputValue <= -1000000000)
            {
                outputValue = inputValue / 1000000000;
                unit = " G";
            }
            else
            {
                outputValue = inputValue;
                unit = " ";
            }

            if (suffixNeeded)
            {
                unit = unit + "Hz";
            }
        }

        public static string GetUnitString(AntennaAmplitudeUnit unit)
        {
            switch (unit)
            {
                case AntennaAmplitudeUnit.ampere:
                    return "A";
                case AntennaAmplitudeUnit.dB:
                    return "dB";
                case AntennaAmplitudeUnit.dBG:
                    return "dBG";
                case AntennaAmplitudeUnit.dBuA:
                    return "dBµA";
                case AntennaAmplitudeUnit.dBuAPerM:
                    return "dBµA/m";
                case AntennaAmplitudeUnit.dBuV:
                    return "dBµV";
                case AntennaAmplitudeUnit.dBpW:
                    return "dBpW";
                case AntennaAmplitudeUnit.dBuVPerM:
                    return "dBµV/m";
                case AntennaAmplitudeUnit.dBmA:
                    return "dBmA";
                case AntennaAmplitudeUnit.dBmV:
                    return "dBmV";
                case AntennaAmplitudeUnit.dBm:
                    return "dBm";
                case AntennaAmplitudeUnit.dBpT:
                    return "dBpT";
                case AntennaAmplitudeUnit.volt:
                    return "V";
                case AntennaAmplitudeUnit.watt:
                    return "W";
            }
            // Unlisted units give an empty string, which IndexOf finds at position 0, so
            // GetUnitTerminatedResult then gives the two-decimal value.
            return "";
        }

        /// <summary>
        /// The comparison with the sentinel is exact, so a value that only differs slightly from
        /// -999.0 counts as active.
        /// </summary>
        public static bool IsInactiveOrNaN(double testValue)
        {
            if (testValue == InactiveValue || double.IsNaN(testValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
