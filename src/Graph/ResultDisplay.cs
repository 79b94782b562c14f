using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The marker readout: the first line holds the marker name and X, the result line its Y in
    /// the unit of the selected marker.
    /// </summary>
    public class ResultDisplay
    {
        private TextDisplay m_firstLine = new TextDisplay("Mkr1", "Hz");
        private TextDisplay m_result = new TextDisplay("", "dBm");
        private MarkerYDisplay m_selectMarkerText = new MarkerYDisplay();
        private MarkerYDisplay m_secondLineRef = new MarkerYDisplay();
        private XUnitType m_xUnit;

        /// <summary>Creates a visible readout in Hz and dBm.</summary>
        public ResultDisplay()
        {
            m_result.FormatType = "F2";
            IsVisible = true;
            IsFreqDomain = true;
            YUnitConvert = new YUnitConversion();
        }

        /// <summary>Marker name and X value.</summary>
        public TextDisplay FirstLine
        {
            get { return m_firstLine; }
        }

        /// <summary>Y value of the marker.</summary>
        public TextDisplay Result
        {
            get { return m_result; }
        }

        /// <summary>Y unit and band function of the selected marker.</summary>
        public MarkerYDisplay SelectMarkerText
        {
            get { return m_selectMarkerText; }
        }

        /// <summary>Y unit and band function of the reference marker.</summary>
        public MarkerYDisplay SecondLineRef
        {
            get { return m_secondLineRef; }
        }

        /// <summary>Whether the readout is a delta.</summary>
        public bool IsDelta { get; set; }

        /// <summary>Whether the readout is drawn.</summary>
        public bool IsVisible { get; set; }

        /// <summary>Whether the marker's trace is a frequency-domain one.</summary>
        public bool IsFreqDomain { get; set; }

        /// <summary>The graph's amplitude units.</summary>
        public YUnitConversion YUnitConvert { get; set; }

        /// <summary>Unit of the X value; sets the first line's unit.</summary>
        public XUnitType XUnit
        {
            get { return m_xUnit; }
            set
            {
                m_xUnit = value;
                m_firstLine.Unit = value == XUnitType.Freq || value == XUnitType.InverseTime ? "Hz" : "s";
            }
        }

        /// <summary>
        /// Gives the result the selected marker's unit; a delta of a log unit reads in dB, and a
        /// band density readout (any band function but band power) shown per hertz gets "/Hz".
        /// </summary>
        public void SetYUnit(bool showBandUnits)
        {
            string unit = YUnitConversion.UnitText(m_selectMarkerText.UnitType);
            if (IsDelta && YUnitConvert.IsLogUnit(m_selectMarkerText.UnitType))
            {
                unit = "dB";
            }
            if (showBandUnits && m_selectMarkerText.BFMode != BandFunctionType.Off && m_selectMarkerText.BFMode != BandFunctionType.Power)
            {
                unit += "/Hz";
            }
            m_selectMarkerText.Unit = unit;
            m_result.Unit = unit;
        }

        /// <summary>
        /// Draws the two lines right-aligned at the top right of an area.
        /// </summary>
        public void Draw(Graphics g, Rectangle area, Font font, Brush brush)
        {
            if (!IsVisible)
            {
                return;
            }
            m_firstLine.X = area.Right - 6;
            m_firstLine.Y = area.Top + 4;
            m_result.X = area.Right - 6;
            m_result.Y = area.Top + 4 + font.Height;
            m_firstLine.DrawString(g, font, brush, false);
            m_result.DrawString(g, font, brush, false);
        }
    }
}
