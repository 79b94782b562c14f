namespace Keysight.SA.Data
{
    /// <summary>
    /// What the scan table ranges are set by: dwell time and step size, or scan time and points.
    /// </summary>
    public enum StepTimeControl
    {
        Dwell,
        Scan,
    }
}
