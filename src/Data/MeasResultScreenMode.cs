namespace Keysight.SA.Data
{
    /// <summary>
    /// Whether the report holds an image of the screen.
    /// </summary>
    public enum MeasResultScreenMode
    {
        None,
        On,
    }
}
