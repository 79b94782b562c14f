// Plain stand-in for the host application's resource manager: a table of message texts by key.
namespace Agilent.SA.InstInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Looks messages up in a table; a key with no text gives the key itself.
    /// </summary>
    public class SAResourceManager : ISAResourceManager
    {
        private readonly IDictionary<string, string> m_messages;

        /// <summary>Holds the message table.</summary>
        public SAResourceManager(IDictionary<string, string> messages)
        {
            m_messages = messages;
        }

        /// <inheritdoc/>
        public string GetMessage(string key)
        {
            string text;
            return m_messages.TryGetValue(key, out text) ? text : key;
        }
    }
}
