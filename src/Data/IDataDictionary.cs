namespace Keysight.SA.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// The measurement state: parameters and other objects by key.
    /// </summary>
    public interface IDataDictionary
    {
        /// <summary>The object held under the key; null for a missing key.</summary>
        object this[string key] { get; set; }

        /// <summary>The object held under the key; null for a missing key.</summary>
        object SafeGet(string key);

        /// <summary>The object held under the key as T; null for a missing key or another type.</summary>
        T SafeGet<T>(string key) where T : class;

        /// <summary>True when the key is held.</summary>
        bool Contains(string key);
    }

    /// <summary>
    /// Holds the measurement state by key.
    /// </summary>
    public class DataDictionary : IDataDictionary
    {
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();

        /// <inheritdoc/>
        public object this[string key]
        {
            get { return SafeGet(key); }
            set { m_items[key] = value; }
        }

        /// <summary>The keys held.</summary>
        public IEnumerable<string> Keys
        {
            get { return m_items.Keys; }
        }

        /// <summary>
        /// Adds a state object under its own key, replacing one held there.
        /// </summary>
        public void Add(IDataObject item)
        {
            m_items[item.Key] = item;
        }

        /// <inheritdoc/>
        public object SafeGet(string key)
        {
            object item;
            return key != null && m_items.TryGetValue(key, out item) ? item : null;
        }

        /// <inheritdoc/>
        public T SafeGet<T>(string key) where T : class
        {
            return SafeGet(key) as T;
        }

        /// <inheritdoc/>
        public bool Contains(string key)
        {
            return key != null && m_items.ContainsKey(key);
        }
    }
}
