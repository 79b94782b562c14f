namespace Agilent.SA.Graph
{
    /// <summary>
    /// Band function a marker Y readout shows; it sets the unit suffix.
    /// </summary>
    public enum BandFunctionType
    {
        Off,
        Deltap,
        Power,
        AveragePower,
    }
}
