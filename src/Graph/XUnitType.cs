namespace Agilent.SA.Graph
{
    /// <summary>
    /// Unit of the marker X readout.
    /// </summary>
    public enum XUnitType
    {
        Freq,
        Time,
        SweepTime,
        InverseTime,
        InverseFreq,
    }
}
