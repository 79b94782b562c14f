namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// X coordinate mapping.
    /// </summary>
    public enum XCoordType
    {
        Auto,
        Linear,
    }
}
