using System.Collections.Generic;
using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// Shared GDI+ objects: one solid brush per colour, kept for the life of the program.
    /// </summary>
    public static class PenBrushFontFactory
    {
        private static readonly Dictionary<int, SolidBrush> s_brushes = new Dictionary<int, SolidBrush>();

        /// <summary>
        /// The shared solid brush of a colour; callers must not dispose it.
        /// </summary>
        public static Brush GetSolidBrush(Color color)
        {
            lock (s_brushes)
            {
                SolidBrush brush;
                if (!s_brushes.TryGetValue(color.ToArgb(), out brush))
                {
                    brush = new SolidBrush(color);
                    s_brushes[color.ToArgb()] = brush;
                }
                return brush;
            }
        }
    }
}
