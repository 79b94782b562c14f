using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// An annotation text in a box: the graph's axis texts, or a fixed text (its name only) that
    /// can be kept inside a region.
    /// </summary>
    public class SimpleTextDisplay : TextDisplay
    {
        private int m_width;
        private int m_height;
        private bool m_nameOnly;

        /// <summary>
        /// Creates a text showing name, value and unit.
        /// </summary>
        public SimpleTextDisplay(string name, string unit)
            : base(name, unit)
        {
        }

        /// <summary>
        /// Creates a fixed text with its box.
        /// </summary>
        public SimpleTextDisplay(string text, int x, int y, int width, int height)
            : base(text, "")
        {
            X = x;
            Y = y;
            m_width = width;
            m_height = height;
            m_nameOnly = true;
        }

        /// <inheritdoc/>
        protected override string OwnText()
        {
            return m_nameOnly ? Name : base.OwnText();
        }

        /// <summary>
        /// Moves the box inside a region where it lies partly outside.
        /// </summary>
        public void LimitToRegion(Rectangle region)
        {
            X = System.Math.Max(region.Left, System.Math.Min(X, region.Right - m_width));
            Y = System.Math.Max(region.Top, System.Math.Min(Y, region.Bottom - m_height));
        }
    }
}
