namespace Keysight.SA.Data
{
    using System;
    using System.Collections.Generic;
    using Keysight.Ccl.Api.UI;

    /// <summary>
    /// An array of parameters held under one key; an element's change is raised by the array
    /// with the element as sender.
    /// </summary>
    public interface IParameterArray : IDataObject
    {
        /// <summary>Number of elements.</summary>
        int Size { get; }

        /// <summary>The element at an index.</summary>
        object this[int index] { get; }

        /// <summary>Index of an element, or -1.</summary>
        int FindIndex(object element);

        /// <summary>Raised with the element as sender when an element's text changes.</summary>
        event EventHandler FormattedValueChanged;
    }

    /// <summary>
    /// An array of typed parameters.
    /// </summary>
    public interface IParameterArray<TParam, TValue> : IParameterArray
    {
        /// <summary>The element at an index.</summary>
        new TParam this[int index] { get; }

        /// <summary>The values of all elements.</summary>
        new TValue[] Value { get; set; }
    }

    /// <summary>Array of true/false parameters.</summary>
    public interface IBooleanParameterArray : IParameterArray<IBooleanParameter, bool> { }

    /// <summary>Array of whole-number parameters.</summary>
    public interface IIntParameterArray : IParameterArray<IIntParameter, int> { }

    /// <summary>Array of real-number parameters.</summary>
    public interface IDoubleParameterArray : IParameterArray<IDoubleParameter, double> { }

    /// <summary>Array of frequencies.</summary>
    public interface IFrequencyParameterArray : IParameterArray<IFrequencyParameter, double> { }

    /// <summary>Array of times.</summary>
    public interface ITimeParameterArray : IParameterArray<ITimeParameter, double> { }

    /// <summary>Array of times or frequencies.</summary>
    public interface ITimeFreqParameterArray : IParameterArray<ITimeFreqParameter, double> { }

    /// <summary>Array of absolute levels.</summary>
    public interface IAmplitudeParameterArray : IParameterArray<IAmplitudeParameter, double> { }

    /// <summary>Array of relative levels.</summary>
    public interface IRelativeAmplitudeParameterArray : IParameterArray<IRelativeAmplitudeParameter, double> { }

    /// <summary>Array of marker Y values.</summary>
    public interface IMarkerYParameterArray : IParameterArray<IMarkerYParameter, double> { }

    /// <summary>Array of enum choices.</summary>
    public interface IEnumParameterArray : IParameterArray<IEnumParameter, object> { }

    /// <summary>Array of lists.</summary>
    public interface IListParameterArray : IParameterArray<IListParameter, ListValue> { }

    /// <summary>Array of switchable parameters.</summary>
    public interface ISwitchableParameterArray : IParameterArray
    {
        /// <summary>The element at an index.</summary>
        new ISwitchableParameter this[int index] { get; }
    }

    /// <summary>
    /// Holds the elements of a parameter array and forwards their events.
    /// </summary>
    public class ParameterArray<TParam, TValue> : IParameterArray<TParam, TValue>
        where TParam : class, IParameter<TValue>
    {
        private readonly List<TParam> m_items = new List<TParam>();

        /// <summary>
        /// Creates an array of size elements made by the factory, keyed "key[i]".
        /// </summary>
        public ParameterArray(string key, int size, Func<TParam> factory)
        {
            Key = key;
            for (int i = 0; i < size; i++)
            {
                TParam item = factory();
                item.Key = key + "[" + i + "]";
                item.ValueChanged += (s, e) => ValueChanged?.Invoke(s, e);
                item.AfterValueChanged += (s, e) => AfterValueChanged?.Invoke(s, e);
                item.DataTouched += (s, e) => DataTouched?.Invoke(s, e);
                item.FormattedValueChanged += (s, e) => FormattedValueChanged?.Invoke(s, e);
                m_items.Add(item);
            }
        }

        /// <inheritdoc/>
        public string Key { get; set; }

        /// <inheritdoc/>
        public int Size
        {
            get { return m_items.Count; }
        }

        /// <inheritdoc/>
        public TParam this[int index]
        {
            get { return m_items[index]; }
        }

        object IParameterArray.this[int index]
        {
            get { return m_items[index]; }
        }

        /// <inheritdoc/>
        public TValue[] Value
        {
            get { return m_items.ConvertAll(p => p.Value).ToArray(); }
            set
            {
                for (int i = 0; i < value.Length && i < m_items.Count; i++)
                {
                    m_items[i].Value = value[i];
                }
            }
        }

        object IDataObject.Value
        {
            get { return Value; }
            set { Value = (TValue[])value; }
        }

        /// <inheritdoc/>
        public event EventHandler ValueChanged;

        /// <inheritdoc/>
        public event EventHandler AfterValueChanged;

        /// <inheritdoc/>
        public event EventHandler DataTouched;

        /// <inheritdoc/>
        public event EventHandler FormattedValueChanged;

        /// <inheritdoc/>
        public int FindIndex(object element)
        {
            return m_items.IndexOf(element as TParam);
        }
    }

    /// <summary>Array of true/false parameters.</summary>
    public class BooleanParameterArray : ParameterArray<IBooleanParameter, bool>, IBooleanParameterArray
    {
        /// <summary>Creates the array.</summary>
        public BooleanParameterArray(string key, int size) : base(key, size, () => new BooleanParameter()) { }
    }

    /// <summary>Array of whole-number parameters.</summary>
    public class IntParameterArray : ParameterArray<IIntParameter, int>, IIntParameterArray
    {
        /// <summary>Creates the array.</summary>
        public IntParameterArray(string key, int size) : base(key, size, () => new IntParameter()) { }
    }

    /// <summary>Array of real-number parameters.</summary>
    public class DoubleParameterArray : ParameterArray<IDoubleParameter, double>, IDoubleParameterArray
    {
        /// <summary>Creates the array.</summary>
        public DoubleParameterArray(string key, int size) : base(key, size, () => new DoubleParameter()) { }
    }

    /// <summary>Array of frequencies.</summary>
    public class FrequencyParameterArray : ParameterArray<IFrequencyParameter, double>, IFrequencyParameterArray
    {
        /// <summary>Creates the array.</summary>
        public FrequencyParameterArray(string key, int size) : base(key, size, () => new FrequencyParameter()) { }
    }

    /// <summary>Array of times.</summary>
    public class TimeParameterArray : ParameterArray<ITimeParameter, double>, ITimeParameterArray
    {
        /// <summary>Creates the array.</summary>
        public TimeParameterArray(string key, int size) : base(key, size, () => new TimeParameter()) { }
    }

    /// <summary>Array of times or frequencies.</summary>
    public class TimeFreqParameterArray : ParameterArray<ITimeFreqParameter, double>, ITimeFreqParameterArray
    {
        /// <summary>Creates the array.</summary>
        public TimeFreqParameterArray(string key, int size) : base(key, size, () => new TimeFreqParameter()) { }
    }

    /// <summary>Array of absolute levels.</summary>
    public class AmplitudeParameterArray : ParameterArray<IAmplitudeParameter, double>, IAmplitudeParameterArray
    {
        /// <summary>Creates the array.</summary>
        public AmplitudeParameterArray(string key, int size) : base(key, size, () => new AmplitudeParameter()) { }
    }

    /// <summary>Array of relative levels.</summary>
    public class RelativeAmplitudeParameterArray : ParameterArray<IRelativeAmplitudeParameter, double>, IRelativeAmplitudeParameterArray
    {
        /// <summary>Creates the array.</summary>
        public RelativeAmplitudeParameterArray(string key, int size) : base(key, size, () => new RelativeAmplitudeParameter()) { }
    }

    /// <summary>Array of marker Y values.</summary>
    public class MarkerYParameterArray : ParameterArray<IMarkerYParameter, double>, IMarkerYParameterArray
    {
        /// <summary>Creates the array.</summary>
        public MarkerYParameterArray(string key, int size) : base(key, size, () => new AmplitudeParameter()) { }
    }

    /// <summary>Array of enum choices.</summary>
    public class EnumParameterArray : ParameterArray<IEnumParameter, object>, IEnumParameterArray
    {
        /// <summary>Creates the array, every element set to the first value.</summary>
        public EnumParameterArray(string key, int size, object value) : base(key, size, () => new EnumParameter { Value = value, DefaultValue = value }) { }
    }

    /// <summary>Array of lists.</summary>
    public class ListParameterArray : ParameterArray<IListParameter, ListValue>, IListParameterArray
    {
        /// <summary>Creates the array.</summary>
        public ListParameterArray(string key, int size) : base(key, size, () => new ListParameter()) { }
    }
}
