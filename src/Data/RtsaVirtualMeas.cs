namespace Keysight.SA.Data
{
    /// <summary>
    /// Real-time measurement the swept display serves; RtPvt takes its sweep time from the PVT
    /// settings.
    /// </summary>
    public enum RtsaVirtualMeas
    {
        RtPvt,
    }
}
