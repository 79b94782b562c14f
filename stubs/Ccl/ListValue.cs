// Small working replacement for the outside library Keysight.Ccl.Api.UI: the list value, and the
// accuracy a frequency is shown with.
namespace Keysight.Ccl.Api.UI
{
    using System;

    /// <summary>
    /// An immutable list of values, as held by a list parameter.
    /// </summary>
    public class ListValue
    {
        private readonly Array m_values;

        /// <summary>
        /// Holds a copy of the values.
        /// </summary>
        public ListValue(Array values)
        {
            m_values = (Array)values.Clone();
        }

        /// <summary>Number of values.</summary>
        public int Length
        {
            get { return m_values.Length; }
        }

        /// <summary>The value at an index, boxed.</summary>
        public object this[int index]
        {
            get { return m_values.GetValue(index); }
        }

        /// <summary>
        /// A copy of the values, as an array of their own element type.
        /// </summary>
        public Array ToArray()
        {
            return (Array)m_values.Clone();
        }
    }

    /// <summary>
    /// Resolution a value is shown with: total and fraction digits.
    /// </summary>
    public class ComplexAccuracy
    {
        /// <summary>Creates an accuracy of a number of digits.</summary>
        public ComplexAccuracy(int digits)
            : this(digits, 0)
        {
        }

        /// <summary>Creates an accuracy of digits and fraction digits.</summary>
        public ComplexAccuracy(int digits, int fractionDigits)
        {
            Digits = digits;
            FractionDigits = fractionDigits;
        }

        /// <summary>Significant digits.</summary>
        public int Digits { get; }

        /// <summary>Fraction digits.</summary>
        public int FractionDigits { get; }
    }

    /// <summary>
    /// Creates accuracies.
    /// </summary>
    public static class AccuracyFactory
    {
        /// <summary>An accuracy of digits and fraction digits.</summary>
        public static ComplexAccuracy Complex(int digits, int fractionDigits)
        {
            return new ComplexAccuracy(digits, fractionDigits);
        }
    }
}
