namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Number format of the axis annotation.
    /// </summary>
    public enum NumberType
    {
        Default,
        DB,
    }
}
