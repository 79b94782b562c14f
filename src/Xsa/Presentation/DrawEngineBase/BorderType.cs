namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Border drawn around the control or the grid.
    /// </summary>
    public enum BorderType
    {
        None,
        FullBorder,
    }
}
