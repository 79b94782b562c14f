// Stand-in for WPF's System.Windows.Media.Color (PresentationCore), which Mono does not have:
// an ARGB colour with the members the display code uses.
namespace System.Windows.Media
{
    /// <summary>
    /// An ARGB colour.
    /// </summary>
    public struct Color
    {
        /// <summary>Alpha channel.</summary>
        public byte A { get; set; }

        /// <summary>Red channel.</summary>
        public byte R { get; set; }

        /// <summary>Green channel.</summary>
        public byte G { get; set; }

        /// <summary>Blue channel.</summary>
        public byte B { get; set; }

        /// <summary>
        /// Creates a colour from its four channels.
        /// </summary>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }
}
