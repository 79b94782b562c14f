namespace Xsa.Presentation.BaseColor
{
    /// <summary>
    /// An ARGB colour of the presentation layer; converts to and from System.Drawing.Color.
    /// </summary>
    public struct Color
    {
        /// <summary>Alpha channel.</summary>
        public byte A;

        /// <summary>Red channel.</summary>
        public byte R;

        /// <summary>Green channel.</summary>
        public byte G;

        /// <summary>Blue channel.</summary>
        public byte B;

        /// <summary>
        /// The GDI+ colour with the same channels.
        /// </summary>
        public static implicit operator System.Drawing.Color(Color c)
        {
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// The presentation colour with the channels of a GDI+ colour.
        /// </summary>
        public static implicit operator Color(System.Drawing.Color c)
        {
            return new Color { A = c.A, R = c.R, G = c.G, B = c.B };
        }
    }
}
