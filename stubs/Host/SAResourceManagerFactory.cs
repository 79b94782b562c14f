// Plain stand-in for the host application's resource-manager factory: the message tables of the
// parts of the application the presentation code asks for.
namespace Agilent.SA.InstInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Hands out a resource manager per part of the application; a part with no table gets an
    /// empty one.
    /// </summary>
    public class SAResourceManagerFactory : ISAResourceManagerFactory
    {
        private readonly Dictionary<string, Dictionary<string, string>> m_tables = new Dictionary<string, Dictionary<string, string>>
        {
            {
                "BaseInstrument", new Dictionary<string, string>
                {
                    { "SaveRecall.Saving", "Saving file..." },
                }
            },
        };

        /// <inheritdoc/>
        public ISAResourceManager GetResourceManager(string name)
        {
            Dictionary<string, string> table;
            if (!m_tables.TryGetValue(name, out table))
            {
                table = new Dictionary<string, string>();
            }
            return new SAResourceManager(table);
        }
    }
}
