namespace Keysight.SA.Data
{
    /// <summary>
    /// The field-strength unit an antenna correction converts to.
    /// </summary>
    public enum AntennaUnit
    {
        None,
        dBuVm,
        dBuAm,
        dBpT,
        dBG,
        dBuA,
    }
}
