// Stand-in for the engine's band function mode, also the value of the "MarkerFunction" state parameter.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// Function computed over a marker's band; Off/BandOff and Power/BPower are one value each.
    /// </summary>
    public enum BandFunctionMode
    {
        Off,
        BandOff = Off,
        Band,
        Power,
        BPower = Power,
        Deltap,
        AveragePower,
        Inverse,
    }
}
