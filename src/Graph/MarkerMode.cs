namespace Agilent.SA.Graph
{
    /// <summary>
    /// How a marker is drawn: off, a normal marker, a delta marker against its reference marker,
    /// a noise marker, a delta marker whose reference is hidden, or a reference marker.
    /// </summary>
    public enum MarkerMode
    {
        Off,
        OFF = Off,
        MarkerModeOff = Off,
        SINGLE,
        MarkerModeInteractive = SINGLE,
        MULTIPLE,
        Delta = MULTIPLE,
        THERMAL_NOISE,
        DeltaOff,
        MarkerModeDeltaOff = DeltaOff,
        Ref,
    }
}
