namespace Agilent.SA.Graph
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A named time value in seconds, shown with an SI prefix ("Gate Time 100.0 ms").
    /// </summary>
    public class TimeDisplay : SimpleTextDisplay
    {
        private static readonly string[] s_prefixes = { "f", "p", "n", "µ", "m", "" };

        /// <summary>
        /// Creates the time text with its name.
        /// </summary>
        public TimeDisplay(string name)
            : base(name, "s")
        {
        }

        /// <summary>
        /// Under the "A" format as any text; under a number format such as "0.000" the value is
        /// first scaled to its SI prefix, so 100e-6 s shows as "100.0 µ" with
        /// <see cref="TextDisplay.DisplayValue"/> 100.
        /// </summary>
        public override string FormatValue()
        {
            if (FormatType.StartsWith("A"))
            {
                return base.FormatValue();
            }
            int exponent = Value == 0.0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(Value)) / 3.0) * 3;
            exponent = Math.Max(-15, Math.Min(0, exponent));
            DisplayValue = Value / Math.Pow(10.0, exponent);
            return DisplayValue.ToString(FormatType, CultureInfo.InvariantCulture) + " " + s_prefixes[exponent / 3 + 5];
        }

        /// <inheritdoc/>
        protected override string OwnText()
        {
            string text = FormatValue() + Unit;
            return string.IsNullOrEmpty(Name) ? text : Name + " " + text;
        }
    }
}
