namespace Agilent.SA.Types
{
    /// <summary>
    /// Kind of ACP measurement.
    /// </summary>
    public enum MeasurementType
    {
        Aclr,
        DetailedAclr,
        Mask,
    }
}
