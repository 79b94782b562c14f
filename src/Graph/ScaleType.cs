namespace Agilent.SA.Graph
{
    /// <summary>
    /// Scale of a graph axis.
    /// </summary>
    public enum ScaleType
    {
        Log,
        log = Log,
        Linear,
        Lin = Linear,
        linear = Linear,
    }
}
