namespace Xsa.Presentation.BaseColor
{
    /// <summary>
    /// Turns an array of presentation, GDI+ or WPF colours into an array of GDI+ colours.
    /// </summary>
    public class ColorArrayConverter
    {
        private System.Drawing.Color[] m_colors;

        /// <summary>Converts presentation colours.</summary>
        public ColorArrayConverter(Color[] colors)
        {
            m_colors = System.Array.ConvertAll(colors, c => (System.Drawing.Color)c);
        }

        /// <summary>Takes a copy of GDI+ colours.</summary>
        public ColorArrayConverter(System.Drawing.Color[] colors)
        {
            m_colors = (System.Drawing.Color[])colors.Clone();
        }

        /// <summary>Converts WPF colours.</summary>
        public ColorArrayConverter(System.Windows.Media.Color[] colors)
        {
            m_colors = System.Array.ConvertAll(colors, c => System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
        }

        /// <summary>
        /// The converted colours.
        /// </summary>
        public static implicit operator System.Drawing.Color[](ColorArrayConverter converter)
        {
            return converter.m_colors;
        }
    }
}
