namespace Keysight.SA.Data
{
    /// <summary>
    /// How the report shows the amplitude corrections: not at all, description and comment, or
    /// with units, interpolation and data.
    /// </summary>
    public enum MeasResultAmpCorrMode
    {
        Off,
        On,
        OnFull,
    }
}
