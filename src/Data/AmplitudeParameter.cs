/*
 * Holds an absolute level in dBm and converts it to and from the other amplitude units at an
 * impedance. Reads and writes in a unit pass through GetValue and SetValue, which call the static
 * FromDbm and ToDbm with the current Impedance value. DisplayedValue uses the same path with the
 * AmplitudeUnit choice. Because the stored value is always dBm, changing the unit or impedance
 * changes only what is shown, not what is stored.
 */
namespace Keysight.SA.Data
{
    using System;
    using Keysight.Ccl.Api.UnitConversions;

    /// <summary>
    /// An absolute level, held in dBm and shown in <see cref="AmplitudeUnit"/>.
    /// </summary>
    public class AmplitudeParameter : Parameter<double>, IMarkerYParameter
    {
        /// <inheritdoc/>
        public IAmplitudeUnitParameter AmplitudeUnit { get; set; } = new AmplitudeUnitParameter();

        /// <inheritdoc/>
        public IImpedanceParameter Impedance { get; set; } = new ImpedanceParameter { Value = 50.0 };

        /// <inheritdoc/>
        public bool NanAllowed { get; set; }

        /// <inheritdoc/>
        public override double Value
        {
            get { return base.Value; }
            set
            {
                // A NaN is dropped silently unless NanAllowed is set, so the previous value stays
                // in place.
                if (!double.IsNaN(value) || NanAllowed)
                {
                    base.Value = value;
                }
            }
        }

        /// <inheritdoc/>
        protected override object DisplayedValue
        {
            // AmplitudeUnit and Impedance are read at each call, so a shared unit or impedance
            // parameter takes effect at once.
            get { return GetValue(AmplitudeUnit.Value); }
        }

        /// <inheritdoc/>
        public double GetValue(AntennaAmplitudeUnit unit)
        {
            return FromDbm(Value, unit, Impedance.Value);
        }

        /// <inheritdoc/>
        public void SetValue(AntennaAmplitudeUnit unit, double value)
        {
            // The value is converted at the impedance in effect now; a later impedance change
            // keeps the dBm and moves every non-dBm reading.
            Value = ToDbm(value, unit, Impedance.Value);
        }

        /// <summary>
        /// Converts a level in dBm to a unit at an impedance. Log units relative to a power or a
        /// voltage are offsets of dBm or of 20·log10 of the voltage; dB units are taken as dBm.
        /// </summary>
        public static double FromDbm(double dBm, AntennaAmplitudeUnit unit, double impedance)
        {
            // The voltage is computed for every unit, even those that do not use it.
            double vrms = ConvertAmplitudeAndPower.DbmToVrms(dBm, impedance);
            switch (unit)
            {
                case AntennaAmplitudeUnit.Watts:
                    // dBm is 10·log10 of milliwatts, so 30 dBm gives 10^0 = 1 W.
                    return Math.Pow(10.0, (dBm - 30.0) / 10.0);
                case AntennaAmplitudeUnit.Vrms:
                    return vrms;
                case AntennaAmplitudeUnit.uV:
                    return vrms * 1e6;
                case AntennaAmplitudeUnit.Vpeak:
                    return vrms * Math.Sqrt(2.0);
                case AntennaAmplitudeUnit.Amps:
                case AntennaAmplitudeUnit.Arms:
                    // The current is voltage over impedance, so Amps and Arms give the same
                    // number.
                    return vrms / impedance;
                case AntennaAmplitudeUnit.dBpW:
                    // One milliwatt is 10^9 pW, so 0 dBm gives 90 dBpW.
                    return dBm + 90.0;
                case AntennaAmplitudeUnit.dBV:
                case AntennaAmplitudeUnit.dBVrms:
                    return 20.0 * Math.Log10(vrms);
                case AntennaAmplitudeUnit.dBmV:
                    return 20.0 * Math.Log10(vrms) + 60.0;
                case AntennaAmplitudeUnit.dBuV:
                    return 20.0 * Math.Log10(vrms) + 120.0;
                case AntennaAmplitudeUnit.dBA:
                    return 20.0 * Math.Log10(vrms / impedance);
                case AntennaAmplitudeUnit.dBmA:
                    return 20.0 * Math.Log10(vrms / impedance) + 60.0;
                case AntennaAmplitudeUnit.dBuA:
                    return 20.0 * Math.Log10(vrms / impedance) + 120.0;
                default:
                    // dBm, dB, the field-strength units and Unknown come back unchanged.
                    return dBm;
            }
        }

        /// <summary>
        /// Converts a level in a unit at an impedance to dBm; the inverse of <see cref="FromDbm"/>.
        /// </summary>
        public static double ToDbm(double value, AntennaAmplitudeUnit unit, double impedance)
        {
            switch (unit)
            {
                case AntennaAmplitudeUnit.Watts:
                    // 1 W gives 0 + 30 = 30 dBm; 0 W gives negative infinity from Math.Log10.
                    return 10.0 * Math.Log10(value) + 30.0;
                case AntennaAmplitudeUnit.Vrms:
                    return ConvertAmplitudeAndPower.VrmsToDbm(value, impedance);
                case AntennaAmplitudeUnit.uV:
                    return ConvertAmplitudeAndPower.VrmsToDbm(value * 1e-6, impedance);
                case AntennaAmplitudeUnit.Vpeak:
                    // The peak voltage is turned back into an RMS voltage before the conversion.
                    return ConvertAmplitudeAndPower.VrmsToDbm(value / Math.Sqrt(2.0), impedance);
                case AntennaAmplitudeUnit.Amps:
                case AntennaAmplitudeUnit.Arms:
                    return ConvertAmplitudeAndPower.VrmsToDbm(value * impedance, impedance);
                case AntennaAmplitudeUnit.dBpW:
                    return value - 90.0;
                case AntennaAmplitudeUnit.dBV:
                case AntennaAmplitudeUnit.dBVrms:
                case AntennaAmplitudeUnit.dBmV:
                case AntennaAmplitudeUnit.dBuV:
                case AntennaAmplitudeUnit.dBA:
                case AntennaAmplitudeUnit.dBmA:
                case AntennaAmplitudeUnit.dBuA:
                    // Each of these units is treated as dBm plus a fixed offset at the given
                    // impedance. FromDbm at 0 dBm yields that offset, and subtracting it inverts
                    // the forward conversion without a separate formula per unit.
                    double offset = FromDbm(0.0, unit, impedance);
                    return value - offset;
                default:
                    // Mirrors the default in FromDbm, so units it does not convert round-trip
                    // unchanged.
                    return value;
            }
        }
    }
}
