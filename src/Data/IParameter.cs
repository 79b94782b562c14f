namespace Keysight.SA.Data
{
    using System;
    using Keysight.Ccl.Api.UI;

    /// <summary>
    /// A state object with a display name and a formatted text of its value.
    /// </summary>
    public interface IParameter : IDataObject
    {
        /// <summary>The name shown to the user.</summary>
        string DisplayName { get; set; }

        /// <summary>Composite format of the value, such as "{0:A4}Hz"; null formats the plain value.</summary>
        string FormatString { get; set; }

        /// <summary>The value formatted by <see cref="FormatString"/>; a text set here stands until the value or format changes.</summary>
        string FormattedValue { get; set; }

        /// <summary>Raised when the formatted text changes.</summary>
        event EventHandler FormattedValueChanged;
    }

    /// <summary>
    /// A parameter with a typed value.
    /// </summary>
    public interface IParameter<T> : IParameter
    {
        /// <summary>The value.</summary>
        new T Value { get; set; }

        /// <summary>The value a preset returns to.</summary>
        T DefaultValue { get; set; }

        /// <summary>The value before the last change.</summary>
        T PreviousValue { get; }
    }

    /// <summary>A true/false parameter.</summary>
    public interface IBooleanParameter : IParameter<bool>
    {
    }

    /// <summary>A whole-number parameter with limits.</summary>
    public interface IIntParameter : IParameter<int>
    {
        /// <summary>Smallest value.</summary>
        int MinValue { get; set; }

        /// <summary>Largest value.</summary>
        int MaxValue { get; set; }
    }

    /// <summary>A real-number parameter.</summary>
    public interface INumericParameter : IParameter<double>
    {
    }

    /// <summary>A real-number parameter.</summary>
    public interface IDoubleParameter : INumericParameter
    {
    }

    /// <summary>A frequency in Hz.</summary>
    public interface IFrequencyParameter : IDoubleParameter
    {
        /// <summary>Resolution the value is shown with.</summary>
        ComplexAccuracy Accuracy { get; set; }
    }

    /// <summary>A time in s.</summary>
    public interface ITimeParameter : IDoubleParameter
    {
    }

    /// <summary>A time or a frequency, after <see cref="InternalUnit"/>.</summary>
    public interface ITimeFreqParameter : IDoubleParameter
    {
        /// <summary>Whether the value is a time or a frequency.</summary>
        TimeFrequencyUnit InternalUnit { get; set; }
    }

    /// <summary>An impedance in ohms.</summary>
    public interface IImpedanceParameter : IDoubleParameter
    {
    }

    /// <summary>A level relative to another, in dB.</summary>
    public interface IRelativeAmplitudeParameter : IDoubleParameter
    {
    }

    /// <summary>An absolute level, held in dBm and shown in <see cref="AmplitudeUnit"/>.</summary>
    public interface IAmplitudeParameter : IDoubleParameter
    {
        /// <summary>The unit parameter the value is shown in; may be shared with the Y axis unit.</summary>
        IAmplitudeUnitParameter AmplitudeUnit { get; set; }

        /// <summary>Impedance parameter for conversions between power and voltage, in ohms; may be shared with the state's.</summary>
        IImpedanceParameter Impedance { get; set; }

        /// <summary>Whether NaN may be assigned.</summary>
        bool NanAllowed { get; set; }

        /// <summary>The value converted to a unit.</summary>
        double GetValue(AntennaAmplitudeUnit unit);

        /// <summary>Sets the value given in a unit.</summary>
        void SetValue(AntennaAmplitudeUnit unit, double value);
    }

    /// <summary>A marker's Y value.</summary>
    public interface IMarkerYParameter : IAmplitudeParameter
    {
    }

    /// <summary>A choice among the members of an enum; the value is the boxed member.</summary>
    public interface IEnumParameter : IParameter<object>
    {
    }

    /// <summary>An amplitude unit choice.</summary>
    public interface IAmplitudeUnitParameter : IParameter<AntennaAmplitudeUnit>
    {
    }

    /// <summary>A text.</summary>
    public interface IStringParameter : IParameter<string>
    {
    }

    /// <summary>A list of values.</summary>
    public interface IListParameter : IParameter<ListValue>
    {
    }

    /// <summary>A date.</summary>
    public interface IDateParameter : IParameter<DateTime>
    {
    }

    /// <summary>A time of day.</summary>
    public interface ITimeOfDayParameter : IParameter<DateTime>
    {
    }

    /// <summary>One of several parameters, the active one chosen by index.</summary>
    public interface ISwitchableParameter : IDataObject
    {
        /// <summary>Index of the active parameter.</summary>
        int ActiveParameterIndex { get; set; }

        /// <summary>The active parameter.</summary>
        IParameter ActiveParameter { get; }
    }
}
