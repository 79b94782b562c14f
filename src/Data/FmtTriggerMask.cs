namespace Keysight.SA.Data
{
    /// <summary>
    /// Frequency-mask trigger condition: trigger while the signal is inside or outside the mask.
    /// </summary>
    public enum FmtTriggerMask
    {
        Inside,
        Outside,
    }
}
