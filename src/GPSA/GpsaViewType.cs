namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The views of the swept measurements; SpecAn is also written SpectrumAnalyzer.
    /// </summary>
    public enum GpsaViewType
    {
        SpecAn,
        SpectrumAnalyzer = SpecAn,
        ZeroSpan,
        TraceZoom,
        SgramFreq,
        SgramAmpl,
        Intensity,
        LimitTest,
        Pulse,
        SpectrumByTrace,
        Sweep,
        Measurement,
        Pvt,
        AIQ,
        AQ,
        Lte,
        Nr5g,
    }
}
