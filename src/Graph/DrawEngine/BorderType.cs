namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Border drawn around the control or the grid. Twin of Xsa.Presentation.DrawEngineBase.BorderType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum BorderType
    {
        None,
        FullBorder,
    }
}
