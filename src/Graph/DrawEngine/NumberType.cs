namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// Number format of the axis annotation. Twin of Xsa.Presentation.DrawEngineBase.NumberType: the members have equal values, so the two convert by a cast.
    /// </summary>
    public enum NumberType
    {
        Default,
        DB,
    }
}
