namespace Keysight.SA.Data
{
    /// <summary>
    /// How a scan range's step follows its RBW: a number of points per RBW, or a log percent.
    /// </summary>
    public enum RangeAutoStepMode
    {
        Step,
        LogPercent,
    }
}
