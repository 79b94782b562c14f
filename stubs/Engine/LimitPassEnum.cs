// Stand-in for the engine's limit test result.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// Result of testing a trace against a limit: within the margin counts as Margin.
    /// </summary>
    public enum LimitPassEnum
    {
        Pass,
        Margin,
        Fail,
    }
}
