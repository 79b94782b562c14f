namespace Keysight.SA.Data
{
    /// <summary>
    /// Scale of the X axis.
    /// </summary>
    public enum XAxisScale
    {
        Lin,
        Log,
        time = Lin,
    }
}
