using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// Per-slot drawing settings: the colour of a trace past its limit (alternate) or margin, and
    /// the line type of each slot.
    /// </summary>
    public class CDraw
    {
        private Color[] m_altColors = new Color[0];
        private Color[] m_mgnColors = new Color[0];
        private LineType[] m_lineTypes = new LineType[0];

        /// <summary>Colour of each trace past its limit.</summary>
        public Color[] AltColor
        {
            get { return m_altColors; }
        }

        /// <summary>Colour of each trace past its margin.</summary>
        public Color[] MgnColor
        {
            get { return m_mgnColors; }
        }

        /// <summary>Line type of each slot.</summary>
        public LineType[] LineTypes
        {
            get { return m_lineTypes; }
        }

        /// <summary>Sets the colours past a limit.</summary>
        public void SetAltColors(Color[] colors)
        {
            m_altColors = colors;
        }

        /// <summary>Sets the colours past a margin.</summary>
        public void SetMgnColors(Color[] colors)
        {
            m_mgnColors = colors;
        }

        /// <summary>Sets the line types.</summary>
        public void SetLineType(LineType[] types)
        {
            m_lineTypes = types;
        }
    }
}
