namespace Keysight.SA.Data
{
    /// <summary>
    /// How the report shows the limit lines: not at all, description and comment, or with units,
    /// interpolation, offsets and data.
    /// </summary>
    public enum MeasResultLimitMode
    {
        Off,
        On,
        OnFull,
    }
}
