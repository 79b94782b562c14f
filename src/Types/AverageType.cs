namespace Agilent.SA.Types
{
    /// <summary>
    /// Scale on which the average detector averages: log power, power (RMS) or voltage.
    /// </summary>
    public enum AverageType
    {
        Log,
        Power,
        Voltage,
    }
}
