using System.Drawing;

namespace Agilent.SA.FrameworkPresentation
{
    /// <summary>
    /// The trace colours of a colour theme, and their dimmed forms for limit lines and held traces.
    /// </summary>
    public class CommonColorMetrics
    {
        /// <summary>Trace colours of the normal theme: yellow, cyan, magenta, green, blue, red.</summary>
        public static readonly Color[] DefaultTraceColors =
        {
            Color.Yellow, Color.Cyan, Color.Magenta, Color.Lime, Color.DodgerBlue, Color.Red,
        };

        private Color[] m_traceColors;
        private Color[] m_traceDimColors;

        /// <summary>
        /// Creates the colours of a theme: the default colours, grey shades in the mono themes,
        /// and darker colours in the light themes.
        /// </summary>
        public CommonColorMetrics(Agilent.SA.Graph.ColorThemes.Type theme)
        {
            m_traceColors = new Color[DefaultTraceColors.Length];
            m_traceDimColors = new Color[DefaultTraceColors.Length];
            for (int i = 0; i < m_traceColors.Length; i++)
            {
                Color c = DefaultTraceColors[i];
                switch (theme)
                {
                    case Agilent.SA.Graph.ColorThemes.Type.MonoTrue:
                        c = Color.FromArgb(255 - 20 * i, 255 - 20 * i, 255 - 20 * i);
                        break;
                    case Agilent.SA.Graph.ColorThemes.Type.MonoReverse:
                        c = Color.FromArgb(20 * i, 20 * i, 20 * i);
                        break;
                    case Agilent.SA.Graph.ColorThemes.Type.Reverse:
                    case Agilent.SA.Graph.ColorThemes.Type.NormalLight:
                        c = Color.FromArgb(c.R * 2 / 3, c.G * 2 / 3, c.B * 2 / 3);
                        break;
                }
                m_traceColors[i] = c;
                m_traceDimColors[i] = RGBHSL.ModifySaturation(c, 0.35);
            }
        }

        /// <summary>Colour of each trace.</summary>
        public Color[] TraceColors
        {
            get { return m_traceColors; }
        }

        /// <summary>Dimmed colour of each trace.</summary>
        public Color[] TraceDimColors
        {
            get { return m_traceDimColors; }
        }
    }
}
