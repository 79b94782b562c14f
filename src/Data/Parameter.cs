namespace Keysight.SA.Data
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A parameter holding a typed value, raising the change events on assignment and formatting
    /// the value through <see cref="EngineeringFormatProvider"/>.
    /// </summary>
    public class Parameter<T> : IParameter<T>, ISetting
    {
        private T m_value;
        private string m_formatString;
        private string m_formattedValue;

        /// <inheritdoc/>
        public string Key { get; set; }

        /// <inheritdoc/>
        public string DisplayName { get; set; }

        /// <inheritdoc/>
        public T DefaultValue { get; set; }

        /// <inheritdoc/>
        public T PreviousValue { get; private set; }

        /// <inheritdoc/>
        public event EventHandler ValueChanged;

        /// <inheritdoc/>
        public event EventHandler AfterValueChanged;

        /// <inheritdoc/>
        public event EventHandler DataTouched;

        /// <inheritdoc/>
        public event EventHandler FormattedValueChanged;

        /// <inheritdoc/>
        public virtual T Value
        {
            get { return m_value; }
            set
            {
                bool changed = !EqualityComparer<T>.Default.Equals(m_value, value);
                if (changed)
                {
                    PreviousValue = m_value;
                    m_value = value;
                    m_formattedValue = null;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                    AfterValueChanged?.Invoke(this, EventArgs.Empty);
                    FormattedValueChanged?.Invoke(this, EventArgs.Empty);
                }
                DataTouched?.Invoke(this, EventArgs.Empty);
            }
        }

        object IDataObject.Value
        {
            get { return Value; }
            set { Value = (T)value; }
        }

        /// <inheritdoc/>
        public string FormatString
        {
            get { return m_formatString; }
            set
            {
                if (m_formatString != value)
                {
                    m_formatString = value;
                    m_formattedValue = null;
                    FormattedValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <inheritdoc/>
        public string FormattedValue
        {
            get { return m_formattedValue ?? Format(DisplayedValue); }
            set { m_formattedValue = value; }
        }

        /// <summary>
        /// The value as it is formatted; amplitudes show theirs in their own unit.
        /// </summary>
        protected virtual object DisplayedValue
        {
            get { return Value; }
        }

        /// <summary>
        /// Formats a value by <see cref="FormatString"/>.
        /// </summary>
        protected string Format(object value)
        {
            return string.Format(EngineeringFormatProvider.Instance, m_formatString ?? "{0}", value);
        }

        /// <inheritdoc/>
        public void Preset()
        {
            Value = DefaultValue;
        }

        /// <summary>
        /// The formatted value.
        /// </summary>
        public override string ToString()
        {
            return FormattedValue;
        }
    }

    /// <summary>A true/false parameter.</summary>
    public class BooleanParameter : Parameter<bool>, IBooleanParameter
    {
    }

    /// <summary>A whole-number parameter.</summary>
    public class IntParameter : Parameter<int>, IIntParameter
    {
        /// <inheritdoc/>
        public int MinValue { get; set; } = int.MinValue;

        /// <inheritdoc/>
        public int MaxValue { get; set; } = int.MaxValue;
    }

    /// <summary>A real-number parameter.</summary>
    public class DoubleParameter : Parameter<double>, IDoubleParameter
    {
    }

    /// <summary>A frequency in Hz.</summary>
    public class FrequencyParameter : Parameter<double>, IFrequencyParameter
    {
        /// <inheritdoc/>
        public Keysight.Ccl.Api.UI.ComplexAccuracy Accuracy { get; set; }
    }

    /// <summary>A time in s.</summary>
    public class TimeParameter : Parameter<double>, ITimeParameter
    {
    }

    /// <summary>A time or frequency.</summary>
    public class TimeFreqParameter : Parameter<double>, ITimeFreqParameter
    {
        /// <inheritdoc/>
        public TimeFrequencyUnit InternalUnit { get; set; }
    }

    /// <summary>An impedance in ohms.</summary>
    public class ImpedanceParameter : Parameter<double>, IImpedanceParameter
    {
    }

    /// <summary>A relative level in dB.</summary>
    public class RelativeAmplitudeParameter : Parameter<double>, IRelativeAmplitudeParameter
    {
    }

    /// <summary>A choice among the members of an enum.</summary>
    public class EnumParameter : Parameter<object>, IEnumParameter
    {
    }

    /// <summary>An amplitude unit choice.</summary>
    public class AmplitudeUnitParameter : Parameter<AntennaAmplitudeUnit>, IAmplitudeUnitParameter
    {
    }

    /// <summary>A text.</summary>
    public class StringParameter : Parameter<string>, IStringParameter
    {
    }

    /// <summary>A list of values.</summary>
    public class ListParameter : Parameter<Keysight.Ccl.Api.UI.ListValue>, IListParameter
    {
    }

    /// <summary>A date.</summary>
    public class DateParameter : Parameter<DateTime>, IDateParameter
    {
    }

    /// <summary>A time of day.</summary>
    public class TimeOfDayParameter : Parameter<DateTime>, ITimeOfDayParameter
    {
    }
}
