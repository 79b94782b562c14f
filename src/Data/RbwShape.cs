namespace Keysight.SA.Data
{
    /// <summary>
    /// Shape of the RBW filter.
    /// </summary>
    public enum RbwShape
    {
        Gaussian,
        Flattop,
    }
}
