/*
 * Enumerates the units a display's Y axis can use; Db and V are aliases that share the values of
 * dB and Volts, so either spelling compares equal.
 */
namespace Agilent.SA.Types
{
    /// <summary>
    /// Units of the display's Y axis.
    /// </summary>
    public enum YUnitType
    {
        dBm,
        dB,
        Db = dB,
        dBmV,
        dBuV,
        dBpW,
        dBVoltPeak,
        dBVoltRmsConvert,
        dBCurrentPeak,
        dBuhA,
        Watts,
        Volts,
        V = Volts,
        VoltsRms,
        VperSqrRoothm,
        AmpsPeak,
        RMSAmpere,
        Unknown,
    }
}
