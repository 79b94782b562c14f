using Agilent.SA.Types;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The amplitude unit of a graph, and which units are linear or logarithmic.
    /// </summary>
    public class YUnitConversion
    {
        /// <summary>Amplitude unit of the Y axis.</summary>
        public YUnitType CurrentUnit { get; set; }

        /// <summary>Whether a unit is a linear one (watts, volts, amperes).</summary>
        public bool IsLinUnit(YUnitType unit)
        {
            switch (unit)
            {
                case YUnitType.Watts:
                case YUnitType.Volts:
                case YUnitType.VoltsRms:
                case YUnitType.VperSqrRoothm:
                case YUnitType.AmpsPeak:
                case YUnitType.RMSAmpere:
                    return true;
            }
            return false;
        }

        /// <summary>Whether a unit is a logarithmic (dB) one.</summary>
        public bool IsLogUnit(YUnitType unit)
        {
            return unit != YUnitType.Unknown && !IsLinUnit(unit);
        }

        /// <summary>The text of a unit.</summary>
        public static string UnitText(YUnitType unit)
        {
            switch (unit)
            {
                case YUnitType.dBm: return "dBm";
                case YUnitType.dB: return "dB";
                case YUnitType.dBmV: return "dBmV";
                case YUnitType.dBuV: return "dBµV";
                case YUnitType.dBpW: return "dBpW";
                case YUnitType.dBVoltPeak: return "dBV";
                case YUnitType.dBVoltRmsConvert: return "dBVrms";
                case YUnitType.dBCurrentPeak: return "dBA";
                case YUnitType.dBuhA: return "dBµA";
                case YUnitType.Watts: return "W";
                case YUnitType.Volts: return "V";
                case YUnitType.VoltsRms: return "Vrms";
                case YUnitType.VperSqrRoothm: return "V/√Ω";
                case YUnitType.AmpsPeak: return "A";
                case YUnitType.RMSAmpere: return "Arms";
            }
            return "";
        }
    }
}
