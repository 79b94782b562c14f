using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A fixed text (its name) placed in a box, that can be kept inside a region.
    /// </summary>
    public class SimpleTextDisplay : TextDisplay
    {
        private int m_width;
        private int m_height;

        /// <summary>
        /// Creates the text with its box.
        /// </summary>
        public SimpleTextDisplay(string text, int x, int y, int width, int height)
            : base(text, "")
        {
            X = x;
            Y = y;
            m_width = width;
            m_height = height;
            UseExternalFormat = true;
            NameBeforeExternal = true;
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
