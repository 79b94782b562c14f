namespace Keysight.SA.Data
{
    /// <summary>The "Resolution Bandwidth Shape" parameter.</summary>
    public class RbwShapeEnumParam : EnumParameter
    {
    }
}
