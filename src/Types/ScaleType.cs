namespace Agilent.SA.Types
{
    /// <summary>
    /// Y scale of the state: log, linear, or linear in volts.
    /// </summary>
    public enum ScaleType
    {
        Log,
        Linear,
        Lin = Linear,
        Voltage,
    }
}
