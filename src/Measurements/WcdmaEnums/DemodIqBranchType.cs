namespace Agilent.SA.Measurements.WcdmaEnums
{
    /// <summary>
    /// Which branch of a W-CDMA code channel is shown: I, Q or both.
    /// </summary>
    public enum DemodIqBranchType
    {
        I_Branch,
        Q_Branch,
        Total,
    }
}
