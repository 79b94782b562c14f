namespace Agilent.SA.Types
{
    /// <summary>
    /// Trace detectors. The measurements name them in their own vocabularies; names that the
    /// readouts label alike are one value.
    /// </summary>
    public enum Detector
    {
        Normal,
        Average,
        CISPR_AVG = Average,
        PosPeak,
        Peak = PosPeak,
        Positive = PosPeak,
        Positive_Peak = PosPeak,
        POS_PEAK = PosPeak,
        NegPeak,
        NegativePeak = NegPeak,
        Negative = NegPeak,
        Negative_Peak = NegPeak,
        NORM_PEAK = NegPeak,
        Sample,
        RMSAvg,
        Rms = RMSAvg,
        AverageRms = RMSAvg,
        POWER_AVG = RMSAvg,
        EMIPosPeak,
        QUASI_PK = EMIPosPeak,
        EMINegPeak,
        EMI_AVG = EMINegPeak,
    }

    /// <summary>
    /// Detectors of the measure-at-marker function, in both vocabularies that use them.
    /// </summary>
    public enum DetectorMAM
    {
        OFF,
        Off = OFF,
        NORMAL,
        VOLTAGE_AVERAGE,
        Average = VOLTAGE_AVERAGE,
        PEAK,
        Peak = PEAK,
        SAMPLE,
        Sample = SAMPLE,
        NEGATIVE_PEAK,
        Neg = NEGATIVE_PEAK,
        QUASI_PEAK,
        QPeak = QUASI_PEAK,
        EMI_AVERAGE,
        EAverage = EMI_AVERAGE,
        RMS_AVERAGE,
        RAverage = RMS_AVERAGE,
    }
}
