using System.Drawing;

namespace Agilent.SA.FrameworkPresentation
{
    /// <summary>
    /// Colours of a band bar for a theme: a see-through fill and a solid outline in the default
    /// colour.
    /// </summary>
    public class CommonBarGraphColors
    {
        /// <summary>Creates the colours from a default colour.</summary>
        public CommonBarGraphColors(Color defaultColor)
        {
            DefaultColor = defaultColor;
        }

        /// <summary>Base colour of the bar.</summary>
        public Color DefaultColor { get; set; }

        /// <summary>Theme the colours are made for.</summary>
        public Agilent.SA.Graph.ColorThemes.Type Theme { get; set; }

        /// <summary>See-through fill colour; stronger on light themes.</summary>
        public Color BarColor
        {
            get { return Color.FromArgb(IsLight ? 90 : 60, DefaultColor); }
        }

        /// <summary>Outline colour.</summary>
        public Color LineColor
        {
            get { return Color.FromArgb(255, DefaultColor); }
        }

        private bool IsLight
        {
            get
            {
                return Theme == Agilent.SA.Graph.ColorThemes.Type.NormalLight || Theme == Agilent.SA.Graph.ColorThemes.Type.Reverse
                    || Theme == Agilent.SA.Graph.ColorThemes.Type.MonoReverse;
            }
        }

        /// <summary>
        /// Applies the theme: mono themes draw the bar in grey.
        /// </summary>
        public void UpdateColorTheme()
        {
            if (Theme == Agilent.SA.Graph.ColorThemes.Type.MonoTrue || Theme == Agilent.SA.Graph.ColorThemes.Type.MonoReverse)
            {
                DefaultColor = Color.Gray;
            }
        }
    }
}
