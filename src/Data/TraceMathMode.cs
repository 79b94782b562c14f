namespace Keysight.SA.Data
{
    /// <summary>
    /// Math applied to a trace; None (also written NotUsed) shows the detector itself.
    /// </summary>
    public enum TraceMathMode
    {
        None,
        NotUsed = None,
    }
}
