/*
 * Groups switchable parameters under one key, renames each element "key[i]" and relays its change,
 * after-change and touched events through the array's own events. Value reads or writes every
 * element's active parameter value as an object array.
 */
namespace Keysight.SA.Data
{
    using System;

    /// <summary>
    /// An array of switchable parameters held under one key.
    /// </summary>
    public class SwitchableParameterArray : ISwitchableParameterArray
    {
        private readonly ISwitchableParameter[] m_items;

        /// <summary>Creates the array over its elements, keyed "key[i]".</summary>
        public SwitchableParameterArray(string key, params ISwitchableParameter[] items)
        {
            Key = key;
            // The passed array is kept as is, not copied, so later changes to it show here.
            m_items = items;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Key = key + "[" + i + "]";
                // The element stays the sender, so handlers can map it back with FindIndex.
                items[i].ValueChanged += (s, e) => ValueChanged?.Invoke(s, e);
                items[i].AfterValueChanged += (s, e) => AfterValueChanged?.Invoke(s, e);
                items[i].DataTouched += (s, e) => DataTouched?.Invoke(s, e);
            }
        }

        /// <inheritdoc/>
        public string Key { get; set; }

        /// <inheritdoc/>
        public int Size
        {
            get { return m_items.Length; }
        }

        /// <inheritdoc/>
        public ISwitchableParameter this[int index]
        {
            get { return m_items[index]; }
        }

        object IParameterArray.this[int index]
        {
            get { return m_items[index]; }
        }

        /// <inheritdoc/>
        public object Value
        {
            get { return Array.ConvertAll(m_items, item => item.Value); }
            set
            {
                // The value must be an object array, or the cast throws; only the shorter length
                // is set, so three values into five elements leave the last two unchanged.
                object[] values = (object[])value;
                for (int i = 0; i < values.Length && i < m_items.Length; i++)
                {
                    m_items[i].Value = values[i];
                }
            }
        }

        /// <inheritdoc/>
        public int FindIndex(object element)
        {
            // Returns -1 when the element is not one of the items.
            return Array.IndexOf(m_items, element);
        }

        /// <inheritdoc/>
        public event EventHandler ValueChanged;

        /// <inheritdoc/>
        public event EventHandler AfterValueChanged;

        /// <inheritdoc/>
        public event EventHandler DataTouched;

        /// <inheritdoc/>
        public event EventHandler FormattedValueChanged;
    }
}
