/*
 * Checks text formatting, unit conversion, a time-domain axis and event wiring, each through small
 * inputs with known results. Every test builds its own parameters and objects, so no state is
 * shared between tests.
 */
using System.Collections.Generic;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class StateAndFormatTests
    {
        [Fact]
        public void FrequencyTextGroupsFractionDigitsInThrees()
        {
            // The fraction "2345678" is split into groups of three from the decimal point, leaving
            // "8" alone at the end; a three-digit fraction needs no space.
            Assert.Equal("1.234 567 8 GHz", InsertWhiteSpace.Format("1.2345678 GHz"));
            Assert.Equal("1.234 GHz", InsertWhiteSpace.Format("1.234 GHz"));
        }

        [Fact]
        public void MarkerTimeResolutionPadsToFourDigitsWithPrefix()
        {
            var resolution = new MarkerResolution();
            // The output keeps three decimals in milliseconds, so -0.0012345 s rounds to -1.235
            // ms.
            Assert.Equal("2.000 ms", resolution.XResTime(0.002));
            Assert.Equal("-1.235 ms", resolution.XResTime(-0.0012345));
        }

        [Fact]
        public void LinearScaleConvertsDbmToVrmsAndBack()
        {
            var impedance = new ImpedanceParameter { Value = 50.0 };
            // 0 dBm is 1 mW; across 50 ohms that is sqrt(0.001 * 50) = 0.2236 Vrms. Converting
            // back gives 0 dBm, and the log scale passes the value through unchanged.
            double vrms = ConversionUtils.ConvertYScaleValue(0.0, ScaleType.Lin, impedance);
            Assert.Equal(0.2236, vrms, 4);
            Assert.Equal(0.0, ConversionUtils.ConvertBackYScaleValue(vrms, ScaleType.Linear, impedance), 9);
            Assert.Equal(-10.0, ConversionUtils.ConvertYScaleValue(-10.0, ScaleType.Log, impedance));
        }

        [Fact]
        public void ExcelColumnNamesRollOverAfterZ()
        {
            Assert.Equal("A", ConversionUtils.ConvertIndexNumberToColumnName(0));
            // Index 26 is one past Z, so the name rolls over to two letters.
            Assert.Equal("AA", ConversionUtils.ConvertIndexNumberToColumnName(26));
        }

        [Fact]
        public void TimeAxisFollowsReferencePositionAndInverts()
        {
            var refLevel = new DoubleParameter { Value = 0.0 };
            var scale = new DoubleParameter { Value = 1e-3 };
            var position = new EnumParameter { Value = XAxisTimeDomain.XREFPOS_CENTER };
            var axis = new XAxisTimeDomain(refLevel, scale, position);

            // With the reference at the centre and 1 ms per division, ten divisions span -5 ms to
            // +5 ms around the 0 reference.
            Assert.Equal(-5e-3, axis.GetXAxisMin(), 12);
            Assert.Equal(5e-3, axis.GetXAxisMax(), 12);
            Assert.Equal("5.0000 ms", axis.GetXAxisMaxLabel());

            position.Value = XAxisTimeDomain.XREFPOS_RIGHT;
            // With the reference on the right, start 2 ms and stop 6 ms set the reference to 6 ms
            // and the scale to (6 - 2) / 10 = 0.4 ms per division.
            axis.CalcXMinMaxFromXStartStop(2e-3, 6e-3);
            Assert.Equal(6e-3, refLevel.Value, 12);
            Assert.Equal(4e-4, scale.Value, 12);
            Assert.Equal(2e-3, axis.GetXAxisMin(), 12);
        }

        [Fact]
        public void EngineeringFormatScalesToSiPrefix()
        {
            var frequency = new FrequencyParameter { FormatString = "{0:A4}Hz", Value = 1.5e9 };
            Assert.Equal("1.500 GHz", frequency.FormattedValue);
            frequency.FormatString = "{0:A2}Hz";
            frequency.Value = 120e3;
            Assert.Equal("120 kHz", frequency.FormattedValue);

            var level = new AmplitudeParameter { AmplitudeUnit = new AmplitudeUnitParameter { Value = AntennaAmplitudeUnit.Volts }, FormatString = "{0:A4}V" };
            // -10 dBm is 0.1 mW; across 50 ohms that is sqrt(0.0001 * 50) = 70.71 mV.
            level.SetValue(AntennaAmplitudeUnit.dBm, -10.0);
            Assert.Equal("70.71 mV", level.FormattedValue);
        }

        [Fact]
        public void EventConnectionManagerAttachesOnlyWhileConnected()
        {
            var parameter = new BooleanParameter();
            int calls = 0;
            var manager = new Agilent.SA.Application.EventConnectionManager();
            manager.Add(parameter, (s, e) => calls++);

            // This set comes before ConnectEvents and the last set comes after DisconnectEvents,
            // so only the change to false between them is counted.
            parameter.Value = true;
            manager.ConnectEvents();
            parameter.Value = false;
            manager.DisconnectEvents();
            parameter.Value = true;

            Assert.Equal(1, calls);
        }
    }
}
