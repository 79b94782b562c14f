// Stand-in for the engine's marker mode, also the value of the "MarkerMode" state parameter.
namespace Agilent.SA.UI
{
    /// <summary>
    /// Mode of a marker. Off/OFF, Normal/SINGLE (a marker of its own) and
    /// Delta/Deltas/MULTIPLE/Ref (a marker read against its reference) are one value each.
    /// </summary>
    public enum MarkerMode
    {
        Off,
        OFF = Off,
        Normal,
        SINGLE = Normal,
        Delta,
        Ref = Delta,
        Deltas = Delta,
        MULTIPLE = Delta,
        THERMAL_NOISE,
        Fixed,
        DeltaOff,
    }
}
