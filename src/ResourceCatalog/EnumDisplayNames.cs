namespace Agilent.SA.Application.ResourceCatalog
{
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Display texts of enum values and annotations. Each text is a static property; the
    /// resource manager finds them by name.
    /// </summary>
    public static partial class EnumDisplayNames
    {
        /// <summary>Finds the texts of this class by name.</summary>
        public static ResourceManager ResourceManager { get; } = new PropertyResourceManager(typeof(EnumDisplayNames));
    }

    /// <summary>
    /// A resource manager over the static string properties of a class; a missing name gives null.
    /// </summary>
    public class PropertyResourceManager : ResourceManager
    {
        private readonly System.Type m_holder;

        /// <summary>Serves the static string properties of the holder.</summary>
        public PropertyResourceManager(System.Type holder)
        {
            m_holder = holder;
        }

        /// <inheritdoc/>
        public override string GetString(string name)
        {
            return GetString(name, CultureInfo.CurrentUICulture);
        }

        /// <inheritdoc/>
        public override string GetString(string name, CultureInfo culture)
        {
            PropertyInfo property = m_holder.GetProperty(name, BindingFlags.Public | BindingFlags.Static);
            return property != null && property.PropertyType == typeof(string) ? (string)property.GetValue(null) : null;
        }
    }
}
