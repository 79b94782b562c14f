namespace Agilent.SA.Graph
{
    /// <summary>
    /// What a marker's X readout shows: frequency, period, time, or inverse time.
    /// </summary>
    public enum MarkerReadOutType
    {
        Frequency,
        Period,
        Time,
        InverseTime,
    }
}
