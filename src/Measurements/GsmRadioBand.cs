namespace Agilent.SA.Measurements
{
    /// <summary>
    /// GSM frequency bands.
    /// </summary>
    public enum GsmRadioBand
    {
        PGSM,
        EGSM,
        RGSM,
        DCS1800,
        PCS1900,
        GSM450,
        GSM480,
        GSM850,
    }
}
