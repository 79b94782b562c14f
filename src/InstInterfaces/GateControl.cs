namespace Agilent.SA.InstInterfaces
{
    /// <summary>
    /// Gate control: edge-triggered gate of set length, or gated by the gate signal level.
    /// </summary>
    public enum GateControl
    {
        EDGE,
        GATED,
    }
}
