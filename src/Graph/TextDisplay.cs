using System.Drawing;
using Keysight.SA.Data;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// One annotation text of a graph: a name, a value with its format and unit, or a text the
    /// caller formats itself (<see cref="UseExternalFormat"/> with <see cref="FormatedString"/>).
    /// </summary>
    public class TextDisplay
    {
        private string m_formated = "";
        private Agilent.SA.Types.YUnitType m_unitType = Agilent.SA.Types.YUnitType.Unknown;

        /// <summary>
        /// Creates a text with a name and a unit.
        /// </summary>
        public TextDisplay(string name, string unit)
        {
            Name = name;
            Unit = unit;
            FormatType = "A4";
            Visible = true;
        }

        /// <summary>Name shown before the value.</summary>
        public string Name { get; set; }

        /// <summary>Unit shown after the value.</summary>
        public string Unit { get; set; }

        /// <summary>Value shown when the text is not formatted externally.</summary>
        public double Value { get; set; }

        /// <summary>Number format of the value: "A4" (engineering with SI prefix) or a .NET format such as "F2".</summary>
        public string FormatType { get; set; }

        /// <summary>When set, <see cref="FormatedString"/> is shown as given.</summary>
        public bool UseExternalFormat { get; set; }

        /// <summary>Whether an externally formatted text is shown after the name.</summary>
        public bool NameBeforeExternal { get; set; }

        /// <summary>Amplitude unit of the value; setting it sets the unit text.</summary>
        public Agilent.SA.Types.YUnitType UnitType
        {
            get { return m_unitType; }
            set
            {
                m_unitType = value;
                Unit = YUnitConversion.UnitText(value);
            }
        }

        /// <summary>Whether the text is drawn.</summary>
        public bool Visible { get; set; }

        /// <summary>Colour of the text; empty for the annotation colour.</summary>
        public Color TextColor { get; set; }

        /// <summary>Left pixel of the text.</summary>
        public int X { get; set; }

        /// <summary>Top pixel of the text.</summary>
        public int Y { get; set; }

        /// <summary>
        /// The text as given when formatted externally, otherwise name, value and unit.
        /// </summary>
        public string FormatedString
        {
            get
            {
                if (UseExternalFormat)
                {
                    return NameBeforeExternal && !string.IsNullOrEmpty(Name) ? Name + " " + m_formated : m_formated;
                }
                return OwnText();
            }
            set { m_formated = value ?? ""; }
        }

        /// <summary>
        /// The text when not formatted externally: name, value and unit.
        /// </summary>
        protected virtual string OwnText()
        {
            // The "A" format ends in a space and the SI prefix; other formats need the space.
            string value = FormatValue();
            string text = FormatType.StartsWith("A") || string.IsNullOrEmpty(Unit) ? value + Unit : value + " " + Unit;
            return string.IsNullOrEmpty(Name) ? text : Name + " " + text;
        }

        /// <summary>
        /// The value in <see cref="FormatType"/>, without unit.
        /// </summary>
        public virtual string FormatValue()
        {
            DisplayValue = Value;
            return string.Format(EngineeringFormatProvider.Instance, "{0:" + FormatType + "}", Value);
        }

        /// <summary>The number the last <see cref="FormatValue"/> showed, before any prefix and unit.</summary>
        public double DisplayValue { get; protected set; }

        /// <summary>
        /// Draws the text at X, Y, or with its right edge at X when not left-aligned.
        /// </summary>
        public void DrawString(Graphics g, Font font, Brush brush, bool leftAligned)
        {
            if (!Visible)
            {
                return;
            }
            string text = FormatedString;
            float x = X;
            if (!leftAligned)
            {
                x -= g.MeasureString(text, font).Width;
            }
            g.DrawString(text, font, brush, x, Y);
        }
    }
}
