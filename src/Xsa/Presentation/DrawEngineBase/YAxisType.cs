namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Style of the Y axis.
    /// </summary>
    public enum YAxisType
    {
        InLeft,
        Linear = InLeft,
        STYLE_SA_LIN,
    }
}
