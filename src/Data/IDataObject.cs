namespace Keysight.SA.Data
{
    using System;

    /// <summary>
    /// A value of the measurement state, held under a key.
    /// </summary>
    public interface IDataObject
    {
        /// <summary>The key the object is held under.</summary>
        string Key { get; set; }

        /// <summary>The value, boxed.</summary>
        object Value { get; set; }

        /// <summary>Raised when the value changes, before <see cref="AfterValueChanged"/>.</summary>
        event EventHandler ValueChanged;

        /// <summary>Raised after every <see cref="ValueChanged"/> handler has run.</summary>
        event EventHandler AfterValueChanged;

        /// <summary>Raised on every assignment of the value, changed or not.</summary>
        event EventHandler DataTouched;
    }

    /// <summary>
    /// The state's lock.
    /// </summary>
    public static class DataObject
    {
        /// <summary>
        /// Lock taken by whoever reads or writes the measurement state from another thread.
        /// </summary>
        public static readonly object SyncRoot = new object();
    }

    /// <summary>
    /// A state object that can return to its default.
    /// </summary>
    public interface ISetting
    {
        /// <summary>Sets the value back to the default.</summary>
        void Preset();
    }
}
