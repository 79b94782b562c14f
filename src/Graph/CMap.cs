using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The colour map of a map view: its appearance and the colours it maps data heights to.
    /// </summary>
    public class CMap
    {
        private Color[] m_colors = new Color[256];
        private Color[] m_userColors = new Color[256];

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
        public Xsa.Presentation.BaseColor.Color[] UserColors
        {
            get { return System.Array.ConvertAll(m_userColors, c => (Xsa.Presentation.BaseColor.Color)c); }
        }

        /// <summary>Whether the map height stays fixed.</summary>
        public bool IsHeightFixed { get; set; }

        /// <summary>First scan the map shows.</summary>
        public int FirstScan { get; set; }

        /// <summary>Whether a sum map accumulates continuously.</summary>
        public bool IsSumContinuous { get; set; }

        /// <summary>Bytes per cell of a sum map.</summary>
        public int SumDataBytes { get; set; }

        /// <summary>Whether the sum scale follows the data.</summary>
        public bool IsSumScaleAuto { get; set; }

        /// <summary>Top of the sum scale.</summary>
        public double SumScaleMax { get; set; }

        /// <summary>Bottom of the sum scale.</summary>
        public double SumScaleMin { get; set; }

        /// <summary>Smallest value a sum map colours.</summary>
        public double Threshold { get; set; }

        /// <summary>Sets the user colours.</summary>
        public void SetUserColors(Color[] colors)
        {
            m_userColors = colors;
        }
    }
}
