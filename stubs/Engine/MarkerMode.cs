// Stand-in for the engine's marker mode, also the value of the "MarkerMode" state parameter.
namespace Agilent.SA.UI
{
    /// <summary>
    /// Mode of a marker; Off/OFF and Delta/Deltas are one value each.
    /// </summary>
    public enum MarkerMode
    {
        Off,
        OFF = Off,
        Normal,
        Delta,
        Deltas = Delta,
        Fixed,
        SINGLE,
        MULTIPLE,
        THERMAL_NOISE,
    }
}
