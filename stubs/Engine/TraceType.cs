// Stand-in for the engine's trace type, the value of the "Trace Type" state parameter.
namespace Agilent.SA.GpsaEngine
{
    /// <summary>
    /// How a sweep writes an updating trace.
    /// </summary>
    public enum TraceType
    {
        ClearWrite,
        MaxHold,
        MinHold,
    }
}
