namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Y coordinate mapping.
    /// </summary>
    public enum YCoordType
    {
        Auto,
        Linear,
        MAP_COMPRESS,
    }
}
