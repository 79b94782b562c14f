namespace Keysight.SA.Data
{
    using System;

    /// <summary>
    /// Converts levels held in dBm to the Y axis unit.
    /// </summary>
    public static class YAxisConversion
    {
        /// <summary>
        /// A level in dBm in the Y axis unit at the input impedance.
        /// </summary>
        public static double ConvertFromDbm(double value, IAmplitudeUnitParameter unit, IImpedanceParameter impedance)
        {
            return ConvertFromDbm(value, unit.Value, impedance.Value);
        }

        /// <summary>
        /// Converts levels in dBm to the Y axis unit at the input impedance, in place.
        /// </summary>
        public static void ConvertFromDbm(double[] values, IAmplitudeUnitParameter unit, IImpedanceParameter impedance)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ConvertFromDbm(values[i], unit.Value, impedance.Value);
            }
        }

        /// <summary>
        /// A level in dBm in a unit at an impedance. Field-strength units take the level as already
        /// corrected by the antenna factor: dBuV/m reads as dBuV, dBuA/m as dBuA; magnetic flux
        /// density is µ0 times the field strength (dBpT = dBuA/m + 1.98 dB, dBT = dBpT − 240,
        /// dBG = dBT + 80).
        /// </summary>
        public static double ConvertFromDbm(double value, AntennaAmplitudeUnit unit, double impedance)
        {
            double dBuA = AmplitudeParameter.FromDbm(value, AntennaAmplitudeUnit.dBuA, impedance);
            double dBpT = dBuA + 20.0 * Math.Log10(4.0 * Math.PI * 1e-7 * 1e6);
            switch (unit)
            {
                case AntennaAmplitudeUnit.dBuVm:
                    return AmplitudeParameter.FromDbm(value, AntennaAmplitudeUnit.dBuV, impedance);
                case AntennaAmplitudeUnit.dBuAm:
                case AntennaAmplitudeUnit.dBuAPerM:
                    return dBuA;
                case AntennaAmplitudeUnit.dBpT:
                    return dBpT;
                case AntennaAmplitudeUnit.dBT:
                    return dBpT - 240.0;
                case AntennaAmplitudeUnit.dBG:
                    return dBpT - 240.0 + 80.0;
                default:
                    return AmplitudeParameter.FromDbm(value, unit, impedance);
            }
        }
    }
}
