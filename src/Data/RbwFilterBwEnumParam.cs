namespace Keysight.SA.Data
{
    /// <summary>The "Resolution Bandwidth Filter Bandwidth" parameter.</summary>
    public class RbwFilterBwEnumParam : EnumParameter
    {
    }
}
