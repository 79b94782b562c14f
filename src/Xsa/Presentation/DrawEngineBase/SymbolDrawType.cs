namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Symbol drawn on the data graph.
    /// </summary>
    public enum SymbolDrawType
    {
        None,
        NoDraw = None,
    }
}
