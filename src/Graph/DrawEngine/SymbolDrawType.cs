namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Symbol drawn on the data graph. Twin of Xsa.Presentation.DrawEngineBase.SymbolDrawType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum SymbolDrawType
    {
        None,
        NoDraw = None,
    }
}
