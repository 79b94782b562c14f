namespace Keysight.SA.Data
{
    /// <summary>
    /// Amplitude units; two spellings of one unit are one value.
    /// </summary>
    public enum AntennaAmplitudeUnit
    {
        dBm,
        Dbm = dBm,
        dB,
        dBmV,
        dBuV,
        dBV,
        dBVrms,
        dBpW,
        Watts,
        W = Watts,
        watt = Watts,
        Vrms,
        Volts = Vrms,
        V = Vrms,
        volt = Vrms,
        Vpeak,
        uV,
        Amps,
        A = Amps,
        ampere = Amps,
        Arms,
        dBA,
        dBmA,
        dBuA,
        V_m,
        dBuVm,
        dBuVPerM = dBuVm,
        dBuAm,
        dBuAPerM,
        dBG,
        dBpT,
        dBT,
        Unknown,
    }

    /// <summary>
    /// Whether a time-or-frequency value is a time or a frequency.
    /// </summary>
    public enum TimeFrequencyUnit
    {
        Hz,
        Frequency = Hz,
        S,
    }
}
