using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The colour map of a map view: its appearance and the colours it maps data heights to.
    /// </summary>
    public class CMap
    {
        private Color[] m_colors = new Color[256];
        private Color[] m_userColors = new Color[0];

        /// <summary>Appearance of the map.</summary>
        public Xsa.Presentation.DrawEngineBase.MapType Appearance { get; set; }

        /// <summary>Where the map takes its colours from.</summary>
        public Xsa.Presentation.DrawEngineBase.MapColorType ColorType { get; set; }

        /// <summary>The colours of the map.</summary>
        public Color[] Colors
        {
            get { return ColorType == Xsa.Presentation.DrawEngineBase.MapColorType.USER_COLOR || ColorType == Xsa.Presentation.DrawEngineBase.MapColorType.UserPhosphor ? m_userColors : m_colors; }
        }

        /// <summary>The colours set by the user.</summary>
        public Color[] UserColors
        {
            get { return m_userColors; }
        }

        /// <summary>Whether the map height stays fixed.</summary>
        public bool IsHeightFixed { get; set; }

        /// <summary>First scan the map shows.</summary>
        public int FirstScan { get; set; }

        /// <summary>Sets the user colours.</summary>
        public void SetUserColors(Color[] colors)
        {
            m_userColors = colors;
        }
    }
}
