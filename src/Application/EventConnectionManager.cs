namespace Agilent.SA.Application
{
    using System;
    using System.Collections.Generic;
    using Keysight.SA.Data;

    /// <summary>
    /// Records pairs of a state object and a handler, and attaches or detaches all of them at once.
    /// <see cref="Add"/> pairs a handler with the object's value change, <see cref="AddToDataTouched"/>
    /// with every assignment of it.
    /// </summary>
    public class EventConnectionManager
    {
        private readonly List<KeyValuePair<IDataObject, EventHandler>> m_changed = new List<KeyValuePair<IDataObject, EventHandler>>();
        private readonly List<KeyValuePair<IDataObject, EventHandler>> m_touched = new List<KeyValuePair<IDataObject, EventHandler>>();

        /// <summary>
        /// Creates a manager with no pairs.
        /// </summary>
        public EventConnectionManager()
        {
        }

        /// <summary>
        /// Creates a manager whose handlers run on the raising thread, connected at once when
        /// connectNow is set.
        /// </summary>
        public EventConnectionManager(bool synchronous, bool connectNow)
        {
            IsConnected = connectNow;
        }

        /// <summary>True between <see cref="ConnectEvents"/> and <see cref="DisconnectEvents"/>.</summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Pairs a handler with the object's value change; attached at once when connected. A null
        /// object is skipped.
        /// </summary>
        public void Add(IDataObject data, EventHandler handler)
        {
            Add(m_changed, data, handler);
        }

        /// <summary>
        /// Pairs a handler with every assignment of the object's value.
        /// </summary>
        public void AddToDataTouched(IDataObject data, EventHandler handler)
        {
            Add(m_touched, data, handler);
        }

        /// <summary>
        /// Attaches every recorded pair; a second call does nothing.
        /// </summary>
        public void ConnectEvents()
        {
            if (!IsConnected)
            {
                m_changed.ForEach(p => p.Key.ValueChanged += p.Value);
                m_touched.ForEach(p => p.Key.DataTouched += p.Value);
                IsConnected = true;
            }
        }

        /// <summary>
        /// Detaches every recorded pair; a second call does nothing.
        /// </summary>
        public void DisconnectEvents()
        {
            if (IsConnected)
            {
                m_changed.ForEach(p => p.Key.ValueChanged -= p.Value);
                m_touched.ForEach(p => p.Key.DataTouched -= p.Value);
                IsConnected = false;
            }
        }

        private void Add(List<KeyValuePair<IDataObject, EventHandler>> pairs, IDataObject data, EventHandler handler)
        {
            if (data == null)
            {
                return;
            }
            pairs.Add(new KeyValuePair<IDataObject, EventHandler>(data, handler));
            if (IsConnected)
            {
                if (pairs == m_changed)
                {
                    data.ValueChanged += handler;
                }
                else
                {
                    data.DataTouched += handler;
                }
            }
        }
    }
}
