namespace Keysight.SA.Data
{
    using Keysight.Ccl.Api.UI;

    /// <summary>
    /// A list of typed values.
    /// </summary>
    public class SAListValue<T> : ListValue
    {
        /// <summary>Holds a copy of the values.</summary>
        public SAListValue(T[] values)
            : base(values)
        {
        }

        /// <summary>The value at an index.</summary>
        public new T this[int index]
        {
            get { return (T)base[index]; }
        }
    }

    /// <summary>
    /// A parameter holding a list of typed values.
    /// </summary>
    public class SAListParameter<T> : Parameter<ListValue>, IListParameter
    {
        /// <summary>The list.</summary>
        public new SAListValue<T> Value
        {
            get { return (SAListValue<T>)base.Value; }
            set { base.Value = value; }
        }
    }

    /// <summary>
    /// An array of typed lists.
    /// </summary>
    public class SAListParameterArray<T> : ParameterArray<SAListParameter<T>, ListValue>
    {
        /// <summary>Creates the array.</summary>
        public SAListParameterArray(string key, int size)
            : base(key, size, () => new SAListParameter<T>())
        {
        }
    }
}
