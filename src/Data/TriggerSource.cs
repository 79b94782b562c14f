namespace Keysight.SA.Data
{
    /// <summary>
    /// Trigger source of the sweep.
    /// </summary>
    public enum TriggerSource
    {
        FreeRun,
        Video,
        LimitTestFail,
    }
}
