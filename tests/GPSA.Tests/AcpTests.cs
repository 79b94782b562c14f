/*
 * Checks the exact strings AcpResultFormatter builds for adjacent channel power results. Each test
 * makes a measurement state with State, passes it with a totals holder to the formatter, then
 * feeds arrays of carrier or offset holders and reads back the formatted rows. The three holder
 * classes are plain property bags for the result interfaces, so every input value is set directly
 * in the test.
 */
using Agilent.SA.Measurements.Acpr;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class AcpTests
    {
        /// <summary>
        /// Totals for the whole carrier group; the first test sets all three values, the second
        /// leaves them at zero.
        /// </summary>
        private class Totals : IAcpResultsHolder
        {
            public double TotalCarrierPower { get; set; }
            public double TotalCarrierWidth { get; set; }
            public double PsdReference { get; set; }
        }

        private class Carrier : ICarrierResultsHolder
        {
            public double ResultPower { get; set; }
            public string ResultUnit { get; set; }
            public double IntegBW { get; set; }
            public string Filter { get; set; }
        }

        private class Offset : IOffsetResultsHolder
        {
            public double OffsetFrequency { get; set; }
            public double IntegBw { get; set; }
            public double LowerDBc { get; set; }
            public double LowerDBm { get; set; }
            public double UpperDBc { get; set; }
            public double UpperDBm { get; set; }
            public double LowerRelPsdInDB { get; set; }
            public double LowerAbsPsd { get; set; }
            public double UpperRelPsdInDB { get; set; }
            public double UpperAbsPsd { get; set; }
            public string Filter { get; set; }
        }

        /// <summary>
        /// Builds the state the formatter reads: PSD in dBm/MHz, amplitudes in dBmV with a
        /// two-decimal format, and the measurement type under test.
        /// </summary>
        private static DataDictionary State(MeasurementType type)
        {
            var data = new DataDictionary();
            data["PSD Unit"] = new EnumParameter { Value = PowerSpectralDensityUnit.DBmPerMHz };
            data["AcpMeasurementType"] = new EnumParameter { Value = type };
            data["Y Axis Unit"] = new EnumParameter { Value = AntennaAmplitudeUnit.dBmV };
            data["UnitConversionForYAxisUnit"] = new AmplitudeParameter { AmplitudeUnit = new AmplitudeUnitParameter { Value = AntennaAmplitudeUnit.dBmV }, FormatString = "{0:F2} dBmV" };
            // Three carrier-present flags that default to No, with only the first switched to Yes.
            var present = new EnumParameterArray(AcprDataAccessUtils.CarrierPowerPresentArray, 3, YesNoType.No);
            present[0].Value = YesNoType.Yes;
            data.Add(present);
            return data;
        }

        [Fact]
        public void ResultStringsShowTotalsCarriersAndOffsets()
        {
            var totals = new Totals { TotalCarrierPower = -10.0, TotalCarrierWidth = 3.84e6, PsdReference = -20.0 };
            var formatter = new AcpResultFormatter(State(MeasurementType.Aclr), totals);

            // -10 dBm is shown as 36.99 dBmV, 46.99 dB higher, and the 3.84 MHz width gets three
            // decimals.
            Assert.Equal("36.99 dBmV/3.840 MHz", formatter.GetTotalCarrierPowerWithBW());
            // The PSD stays in dBm/MHz: -10 dBm spread over 3.84 MHz gives -10 - 10·log10(3.84) =
            // -15.84.
            Assert.Equal("-15.84 dBm/MHz", formatter.GetTotalCarrierPSD());
            // PsdReference -20 moves by the same 46.99 dB, to 26.99 dBmV.
            Assert.Equal("26.99 dBmV", formatter.CarrierPsd());

            CarrierPowerValue[] carriers = formatter.GetCarrierPowerValues(new ICarrierResultsHolder[]
            {
                new Carrier { ResultPower = -10.0, ResultUnit = "dBm", IntegBW = 3.84e6, Filter = "RRC" },
                new Carrier { ResultPower = -999.0, ResultUnit = "dBm", IntegBW = 3.84e6, Filter = "RRC" },
                new Carrier { ResultPower = -0.5, ResultUnit = "dBc", IntegBW = 1.2288e6, Filter = "Off" },
            });
            Assert.Equal("36.99 dBmV /", carriers[0].CarrierPower);
            // -999 is shown as ---, and its dBm unit is kept rather than converted to dBmV.
            Assert.Equal("--- dBm /", carriers[1].CarrierPower);
            // A dBc result keeps its unit and gets three decimals; 1.2288 MHz rounds to 1.229 MHz.
            Assert.Equal("-0.500 dBc /", carriers[2].CarrierPower);
            Assert.Equal("1.229 MHz", carriers[2].IntegBW);
            Assert.Equal("Off", carriers[2].Filter);

            OffsetPowerValue[] offsets = formatter.GetOffsetPowerValues(new IOffsetResultsHolder[]
            {
                new Offset { OffsetFrequency = 5e6, IntegBw = 3.84e6, LowerDBc = -45.12, LowerDBm = -55.12, UpperDBc = -999.0, UpperDBm = -999.0, Filter = "RRC" },
            });
            Assert.Equal("5.000 MHz", offsets[0].OffsetFreq);
            Assert.Equal("3.840 MHz", offsets[0].IntegBW);
            // Offset dBc and dBm columns get two decimals and no unit conversion; -999 again
            // becomes ---.
            Assert.Equal("-45.12", offsets[0].LowerDBc);
            Assert.Equal("-55.12", offsets[0].LowerDBm);
            Assert.Equal("---", offsets[0].UpperDBc);
            Assert.Equal("---", offsets[0].UpperDBm);
            Assert.Equal("RRC", offsets[0].Filter);
        }

        [Fact]
        public void OffsetRowsOfAMeasurementTypeOtherThanAclrAreEmpty()
        {
            // Mask type with zeroed totals; only the offset rows are checked.
            var formatter = new AcpResultFormatter(State(MeasurementType.Mask), new Totals());

            OffsetPowerValue[] offsets = formatter.GetOffsetPowerValues(new IOffsetResultsHolder[]
            {
                new Offset { OffsetFrequency = 5e6, LowerDBc = -999.0, Filter = "RRC" },
            });

            // The row object still exists, but its text fields are left null.
            Assert.NotNull(offsets[0]);
            Assert.Null(offsets[0].LowerDBc);
        }
    }
}
