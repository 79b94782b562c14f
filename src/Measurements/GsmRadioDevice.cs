namespace Agilent.SA.Measurements
{
    /// <summary>
    /// The GSM transmitter measured: a base station sends on the downlink, a mobile on the uplink.
    /// </summary>
    public enum GsmRadioDevice
    {
        BTS,
        MS,
    }
}
