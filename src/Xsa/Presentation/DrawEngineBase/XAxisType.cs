namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Style of the X axis.
    /// </summary>
    public enum XAxisType
    {
        InBottom,
        Linear = InBottom,
        STYLE_RF_LINLOG,
        Word,
    }
}
