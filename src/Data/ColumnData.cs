namespace Keysight.SA.Data
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A column of a result table, such as the signal list: a list of values that formats each
    /// row as a parameter of a given type would show it. Amplitudes are held in dBm and shown in
    /// <see cref="AmplitudeUnit"/>; dates are held as yyyyMMdd and times of day as seconds after
    /// midnight.
    /// </summary>
    public class ColumnData<T> : SAListValue<T>
    {
        /// <summary>Holds a copy of the values.</summary>
        public ColumnData(T[] values)
            : base(values)
        {
        }

        /// <summary>The unit amplitude rows are shown in.</summary>
        public AntennaAmplitudeUnit AmplitudeUnit { get; set; } = AntennaAmplitudeUnit.dBm;

        /// <summary>
        /// The value of a row as "value unit": a frequency as "30.00 MHz", an amplitude as
        /// "45.00 dBuV" (converted at the impedance), a date as "2026-12-13", a time of day as
        /// "10:55:14"; other types as the plain value. With <paramref name="valueOnly"/> the unit
        /// is left off.
        /// </summary>
        public string GetFormattedValue(Type parameterType, int row, double impedance, bool valueOnly)
        {
            double value = Convert.ToDouble(this[row], CultureInfo.InvariantCulture);
            if (typeof(IDateParameter).IsAssignableFrom(parameterType))
            {
                int date = (int)value;
                return new DateTime(date / 10000, date / 100 % 100, date % 100).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (typeof(ITimeOfDayParameter).IsAssignableFrom(parameterType))
            {
                return TimeSpan.FromSeconds(Math.Floor(value)).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            }

            string number;
            string unit;
            if (typeof(IFrequencyParameter).IsAssignableFrom(parameterType))
            {
                string[] parts = EngineeringFormatProvider.ToEngineering(value, 4).Split(' ');
                number = parts[0];
                unit = parts[1] + "Hz";
            }
            else if (typeof(IAmplitudeParameter).IsAssignableFrom(parameterType))
            {
                double converted = YAxisConversion.ConvertFromDbm(value, AmplitudeUnit, impedance);
                unit = GetUnitText(AmplitudeUnit);
                if (unit.Length == 1)
                {
                    // Linear units take an SI prefix: "12.34 µV".
                    string[] parts = EngineeringFormatProvider.ToEngineering(converted, 4).Split(' ');
                    number = parts[0];
                    unit = parts[1] + unit;
                }
                else
                {
                    number = converted.ToString("F2", CultureInfo.InvariantCulture);
                }
            }
            else
            {
                return Convert.ToString(this[row], CultureInfo.InvariantCulture);
            }
            return valueOnly ? number : number + " " + unit;
        }

        /// <summary>
        /// The text of a unit: "W", "V" and "A" for the linear units, the log units by name.
        /// </summary>
        private static string GetUnitText(AntennaAmplitudeUnit unit)
        {
            switch (unit)
            {
                case AntennaAmplitudeUnit.Watts:
                    return "W";
                case AntennaAmplitudeUnit.Vrms:
                    return "V";
                case AntennaAmplitudeUnit.Amps:
                    return "A";
                case AntennaAmplitudeUnit.dBm:
                    return "dBm";
                case AntennaAmplitudeUnit.dBuVm:
                    return "dBuV/m";
                case AntennaAmplitudeUnit.dBuAm:
                case AntennaAmplitudeUnit.dBuAPerM:
                    return "dBuA/m";
                default:
                    return unit.ToString();
            }
        }
    }
}
