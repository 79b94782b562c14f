namespace Agilent.SA.Graph
{
    /// <summary>
    /// The texts under the graticule: center/start (X1) and span/stop (X2), resolution and
    /// video bandwidth, sweep time and frequency offset.
    /// </summary>
    public class XAxisAnnotation
    {
        private string[] m_x1Title = { "Center", "Start" };
        private string[] m_x2Title = { "Span", "Stop" };

        /// <summary>Creates the texts.</summary>
        public XAxisAnnotation()
        {
            X1 = new SimpleTextDisplay("Center", "Hz");
            X2 = new SimpleTextDisplay("Span", "Hz");
            Rbw = new SimpleTextDisplay("Res BW", "Hz");
            Vbw = new SimpleTextDisplay("VBW", "Hz");
            SweepTime = new TimeDisplay("Sweep");
            FreqOffset = new SimpleTextDisplay("Freq Offset", "Hz");
            FreqOffset.Visible = false;
            X1.NameBeforeExternal = true;
            Rbw.NameBeforeExternal = true;
            Vbw.NameBeforeExternal = true;
            SweepTime.NameBeforeExternal = true;
        }

        /// <summary>Center or start frequency.</summary>
        public TextDisplay X1 { get; set; }

        /// <summary>Span or stop frequency.</summary>
        public TextDisplay X2 { get; set; }

        /// <summary>Names of X1 for center/span [0] and start/stop [1].</summary>
        public string[] X1Title
        {
            get { return m_x1Title; }
        }

        /// <summary>Names of X2 for center/span [0] and start/stop [1].</summary>
        public string[] X2Title
        {
            get { return m_x2Title; }
        }

        /// <summary>Resolution bandwidth.</summary>
        public TextDisplay Rbw { get; set; }

        /// <summary>Video bandwidth.</summary>
        public TextDisplay Vbw { get; set; }

        /// <summary>Sweep time.</summary>
        public TextDisplay SweepTime { get; set; }

        /// <summary>Frequency offset.</summary>
        public TextDisplay FreqOffset { get; set; }
    }
}
