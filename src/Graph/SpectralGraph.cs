using System;
using System.Drawing;
using Agilent.SA.FrameworkPresentation;
using Agilent.SA.Graph.DrawEngine;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A spectrum graph: the X axis runs over a frequency (or, in zero span, a time) range, and
    /// the annotation shows reference level, scale, center and span or start and stop,
    /// bandwidths, sweep time and the marker readout.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class SpectralGraph : DisplayBase
    {
        private Annotation m_annotation = new Annotation();
        private ResultDisplay m_markerResults = new ResultDisplay();
        private MarkerReadOut m_markerReadOut = new MarkerReadOut();
        private YUnitConversion m_yUnitConversion = new YUnitConversion();
        private SpectralMask m_spectralMask = new SpectralMask();
        private RefPosSymbols m_refPosSymbols = new RefPosSymbols();
        private TextDisplay m_dirtyMarker = new TextDisplay("*", "");
        private TextDisplay m_elecAtten = new TextDisplay("E-Atten", "dB");
        private TextDisplay m_mechAtten = new TextDisplay("Atten", "dB");
        private TextDisplay m_refOffset = new TextDisplay("Offset", "dB");
        private DisplayLine m_refLine = new VertDisplayLine();
        private DisplayLine m_ref2Line = new VertDisplayLine();
        private DisplayLine m_startLine = new VertDisplayLine();
        private DisplayLine m_stopLine = new VertDisplayLine();
        private DisplayLine m_nextPtLine = new VertDisplayLine();
        private DisplayLine m_trigLevelLine = new HorizDisplayLine();
        private DisplayLine m_trigTimeLine = new VertDisplayLine();
        private double m_startFreq;
        private double m_stopFreq;

        /// <summary>Start of the X range set by the last <see cref="UpdateConfig"/>.</summary>
        protected double m_startFreqXRange;

        /// <summary>Stop of the X range set by the last <see cref="UpdateConfig"/>.</summary>
        protected double m_stopFreqXRange;

        /// <summary>
        /// Creates the graph with a number of trace slots.
        /// </summary>
        public SpectralGraph(int totalTraces)
            : base(totalTraces)
        {
            m_dirtyMarker.Visible = false;
            m_dirtyMarker.UseExternalFormat = true;
            m_dirtyMarker.FormatedString = "*";
            m_elecAtten.FormatType = "F0";
            m_mechAtten.FormatType = "F0";
            m_refOffset.FormatType = "F2";
            m_refOffset.Visible = false;
            m_elecAtten.Visible = false;
            m_trigLevelLine.LineColor = Color.Cyan;
        }

        #region Parts

        /// <summary>X axis annotation.</summary>
        public Annotation Annotation
        {
            get { return m_annotation; }
        }

        /// <summary>Readout of the selected marker.</summary>
        public ResultDisplay MarkerResults
        {
            get { return m_markerResults; }
        }

        /// <summary>How the marker readout shows.</summary>
        public MarkerReadOut MarkerReadOut
        {
            get { return m_markerReadOut; }
        }

        /// <summary>Amplitude unit of the Y axis.</summary>
        public YUnitConversion YUnitConversion
        {
            get { return m_yUnitConversion; }
        }

        /// <summary>Frequency mask.</summary>
        public SpectralMask SpectralMask
        {
            get { return m_spectralMask; }
        }

        /// <summary>Reference position triangles.</summary>
        public RefPosSymbols RefPosSymbols
        {
            get { return m_refPosSymbols; }
        }

        /// <summary>Mark shown while the display is out of date with the settings.</summary>
        public TextDisplay DirtyMarker
        {
            get { return m_dirtyMarker; }
        }

        /// <summary>Electronic attenuation text.</summary>
        public TextDisplay ElecAtten
        {
            get { return m_elecAtten; }
        }

        /// <summary>Mechanical attenuation text.</summary>
        public TextDisplay MechAtten
        {
            get { return m_mechAtten; }
        }

        /// <summary>Reference level offset text.</summary>
        public TextDisplay RefOffset
        {
            get { return m_refOffset; }
        }

        /// <summary>Gate reference line.</summary>
        public DisplayLine RefLine
        {
            get { return m_refLine; }
        }

        /// <summary>Second gate reference line.</summary>
        public DisplayLine Ref2Line
        {
            get { return m_ref2Line; }
        }

        /// <summary>Gate start line.</summary>
        public DisplayLine StartLine
        {
            get { return m_startLine; }
        }

        /// <summary>Gate stop line.</summary>
        public DisplayLine StopLine
        {
            get { return m_stopLine; }
        }

        /// <summary>Line at the next gate point.</summary>
        public DisplayLine NextPtLine
        {
            get { return m_nextPtLine; }
        }

        /// <summary>Trigger level line.</summary>
        public DisplayLine TrigLevelLine
        {
            get { return m_trigLevelLine; }
        }

        /// <summary>Trigger time line.</summary>
        public DisplayLine TrigTimeLine
        {
            get { return m_trigTimeLine; }
        }

        /// <summary>The selected trace.</summary>
        public BasicTrace SelectedTraceData
        {
            get { return Traces[Math.Max(0, Math.Min(SelectedTrace, Traces.Count) - 1)]; }
        }

        #endregion

        #region Settings

        /// <summary>Start frequency; the X axis follows it.</summary>
        public double StartFreq
        {
            get { return m_startFreq; }
            set
            {
                m_startFreq = value;
                UpdateConfig();
            }
        }

        /// <summary>Stop frequency; the X axis follows it.</summary>
        public double StopFreq
        {
            get { return m_stopFreq; }
            set
            {
                m_stopFreq = value;
                UpdateConfig();
            }
        }

        /// <summary>Sweep time, shown under the graticule.</summary>
        public double SweepTime
        {
            get { return m_annotation.XAxis.SweepTime.Value; }
            set
            {
                m_annotation.XAxis.SweepTime.Value = value;
                UpdateConfig();
            }
        }

        /// <summary>Resolution bandwidth, shown under the graticule.</summary>
        public double Rbw
        {
            get { return m_annotation.XAxis.Rbw.Value; }
            set { m_annotation.XAxis.Rbw.Value = value; }
        }

        /// <summary>Video bandwidth, shown under the graticule.</summary>
        public double Vbw
        {
            get { return m_annotation.XAxis.Vbw.Value; }
            set { m_annotation.XAxis.Vbw.Value = value; }
        }

        /// <summary>Start of the X range last set up.</summary>
        public double StartFreqXRange
        {
            get { return m_startFreqXRange; }
        }

        /// <summary>Stop of the X range last set up.</summary>
        public double StopFreqXRange
        {
            get { return m_stopFreqXRange; }
        }

        /// <summary>X scale.</summary>
        public ScaleType XScale
        {
            get { return Coordinate.XScale; }
            set
            {
                Coordinate.XScale = value;
                Changed();
            }
        }

        /// <summary>Y scale: log (reference level and dB per division) or linear.</summary>
        public ScaleType YScale
        {
            get { return Coordinate.YScale; }
            set
            {
                Coordinate.YScale = value;
                Changed();
            }
        }

        /// <summary>X value at the right edge.</summary>
        public double SclXDataMax
        {
            get { return CScale.XDataMax; }
            set { CScale.XDataMax = value; }
        }

        /// <summary>X value at the left edge.</summary>
        public double SclXDataMin
        {
            get { return CScale.XDataMin; }
            set { CScale.XDataMin = value; }
        }

        /// <summary>Whether the annotation lines start at the top automatically.</summary>
        public bool AnnIsLinesTopAuto { get; set; }

        /// <summary>Colour of the X axis numbers.</summary>
        public Color AnnXColor { get; set; }

        /// <summary>Number format of the X axis numbers.</summary>
        public Xsa.Presentation.DrawEngineBase.NumberType AnnXNumberType { get; set; }

        /// <summary>Title of the X axis.</summary>
        public string AnnXTitle { get; set; }

        /// <summary>Whether the axis numbers take the fore colour.</summary>
        public bool AnnXYIsForeColor { get; set; }

        /// <summary>Colour of the Y axis numbers.</summary>
        public Color AnnYColor { get; set; }

        /// <summary>Number format of the Y axis numbers.</summary>
        public Xsa.Presentation.DrawEngineBase.NumberType AnnYNumberType { get; set; }

        /// <summary>Title of the Y axis.</summary>
        public string AnnYTitle { get; set; }

        /// <summary>Border around the control.</summary>
        public new Xsa.Presentation.DrawEngineBase.BorderType BorderStyle { get; set; }

        /// <summary>Data given as texts.</summary>
        public string[] DataAsStrings { get; set; }

        /// <summary>Number of data sets.</summary>
        public int DataCount { get; set; }

        /// <summary>Unit of the data X values.</summary>
        public string DataXUnit { get; set; }

        /// <summary>Unit of the data Y values.</summary>
        public string DataYUnit { get; set; }

        /// <summary>Debug output mask.</summary>
        public int DebugMask { get; set; }

        /// <summary>Name in debug output.</summary>
        public string DebugName { get; set; }

        /// <summary>Alternate colour of the data graph.</summary>
        public Color DrawAltColor { get; set; }

        /// <summary>Bar style of the data graph.</summary>
        public Xsa.Presentation.DrawEngineBase.BarDrawType DrawBarType { get; set; }

        /// <summary>Colour of the data graph.</summary>
        public Color DrawColor { get; set; }

        /// <summary>Shape of the data graph.</summary>
        public Xsa.Presentation.DrawEngineBase.GraphDrawType DrawGraphType { get; set; }

        /// <summary>How limits are drawn.</summary>
        public Xsa.Presentation.DrawEngineBase.DrawLimitType DrawLimit { get; set; }

        /// <summary>Line width of the data graph.</summary>
        public float DrawLineWidth { get; set; }

        /// <summary>Symbol on each data point.</summary>
        public Xsa.Presentation.DrawEngineBase.PointDrawType DrawPointType { get; set; }

        /// <summary>Size of the data shape.</summary>
        public int DrawShapeSize { get; set; }

        /// <summary>Shape around the data graph.</summary>
        public Xsa.Presentation.DrawEngineBase.ShapeDrawType DrawShapeType { get; set; }

        /// <summary>Colour of the data symbols.</summary>
        public Color DrawSymColor { get; set; }

        /// <summary>Symbol of pilot points.</summary>
        public Xsa.Presentation.DrawEngineBase.StateType DrawSymPilotShape { get; set; }

        /// <summary>Size of pilot symbols.</summary>
        public float DrawSymPilotSize { get; set; }

        /// <summary>Symbol of state points.</summary>
        public Xsa.Presentation.DrawEngineBase.StateType DrawSymStateShape { get; set; }

        /// <summary>Size of state symbols.</summary>
        public float DrawSymStateSize { get; set; }

        /// <summary>Symbol of the data graph.</summary>
        public Xsa.Presentation.DrawEngineBase.SymbolDrawType DrawSymType { get; set; }

        /// <summary>Background of the grid.</summary>
        public Color GridBackColor { get; set; }

        /// <summary>Colour of the grid border.</summary>
        public Color GridBorderColor { get; set; }

        /// <summary>Width of the grid border.</summary>
        public float GridBorderLineWidth { get; set; }

        /// <summary>Border around the grid.</summary>
        public Xsa.Presentation.DrawEngineBase.BorderType GridBorderStyle { get; set; }

        /// <summary>Colour of the grid lines.</summary>
        public Color GridColor { get; set; }

        /// <summary>Width of the grid lines.</summary>
        public float GridLineWidth { get; set; }

        /// <summary>Texts of the grid.</summary>
        public string[] GridText { get; set; }

        /// <summary>Whether the grid is shown.</summary>
        public bool GridVisible { get; set; }

        /// <summary>Line style of the vertical grid lines.</summary>
        public Xsa.Presentation.DrawEngineBase.GridDrawType GridXLineType { get; set; }

        /// <summary>Most decades of a log X grid.</summary>
        public float GridXMaxDecades
        {
            get { return CGrid.XMaxDecades; }
            set { CGrid.XMaxDecades = value; }
        }

        /// <summary>Number of X divisions.</summary>
        public short GridXTicks
        {
            get { return (short)Graticule.XDivision; }
            set { Graticule.XDivision = value; }
        }

        /// <summary>Line style of the horizontal grid lines.</summary>
        public Xsa.Presentation.DrawEngineBase.GridDrawType GridYLineType { get; set; }

        /// <summary>Number of Y divisions.</summary>
        public short GridYTicks
        {
            get { return (short)Graticule.YDivision; }
            set { Graticule.YDivision = value; }
        }

        /// <summary>Whether markers are drawn by the graph's owner.</summary>
        public bool IsCustomerMarker { get; set; }

        /// <summary>Colour of the engine's own markers.</summary>
        public Color MkrColor { get; set; }

        /// <summary>Whether markers snap to data points.</summary>
        public bool MkrIsOnDataPoint { get; set; }

        /// <summary>Number of the engine's own markers.</summary>
        public int MkrsCount { get; set; }

        /// <summary>Symbol of the engine's own markers.</summary>
        public Xsa.Presentation.DrawEngineBase.MkrShapeType MkrShape { get; set; }

        /// <summary>Whether the engine's markers are annotated.</summary>
        public bool MkrsIsAnnotVisible { get; set; }

        /// <summary>Whether the markers are the graph's own.</summary>
        public bool MkrsIsCustom { get; set; }

        /// <summary>Whether keys move markers.</summary>
        public bool MkrsIsKeyEnable { get; set; }

        /// <summary>Whether the mouse moves markers.</summary>
        public bool MkrsIsMouseEnable { get; set; }

        /// <summary>Line width of the engine's markers.</summary>
        public float MkrsLineWidth { get; set; }

        /// <summary>Whether the engine's own markers show.</summary>
        public bool MkrVisible { get; set; }

        /// <summary>X coordinate mapping.</summary>
        public Xsa.Presentation.DrawEngineBase.XCoordType SclXCoordinate { get; set; }

        /// <summary>Y coordinate mapping.</summary>
        public Xsa.Presentation.DrawEngineBase.YCoordType SclYCoordinate { get; set; }

        /// <summary>Largest Y value of the data.</summary>
        public double SclYMax { get; set; }

        /// <summary>Smallest Y value of the data.</summary>
        public double SclYMin { get; set; }

        /// <summary>Font of the title.</summary>
        public Font TitleFont { get; set; }

        /// <summary>Font of the values.</summary>
        public Font ValueFont { get; set; }

        /// <summary>Whether vertical line labels sit on the line.</summary>
        public bool VertDisplayLinesLabelOnLine { get; set; }

        /// <summary>Whether new data waits to be painted.</summary>
        public bool DirtyFlag { get; set; }

        /// <summary>Whether the graph shows a zoomed part of the traces.</summary>
        public bool ForTraceZoom { get; set; }

        /// <summary>Number of sweep points, shown with the sweep time.</summary>
        public int NumPoints { get; set; }

        /// <summary>Selected trace, from 1.</summary>
        public int SelectedTrace { get; set; }

        /// <summary>Input attenuation in dB, shown above the graticule.</summary>
        public double Attenuation { get; set; }

        /// <summary>Start of the time axis in zero span.</summary>
        public double ZeroSpanStartTime { get; set; }
        #endregion

        /// <summary>
        /// Sets the X axis to the start and stop frequencies when they make a range, less the
        /// frequency offset, as the traces hold the input frequencies; in zero span (no range) to
        /// the time from the zero span start time over the sweep time.
        /// </summary>
        public virtual void UpdateConfig()
        {
            if (m_stopFreq > m_startFreq)
            {
                m_startFreqXRange = m_startFreq - m_annotation.XAxis.FreqOffset.Value;
                m_stopFreqXRange = m_stopFreq - m_annotation.XAxis.FreqOffset.Value;
                SetUpXRange(m_startFreqXRange, m_stopFreqXRange);
            }
            else if (SweepTime > 0)
            {
                m_startFreqXRange = ZeroSpanStartTime;
                m_stopFreqXRange = ZeroSpanStartTime + SweepTime;
                SetUpXRange(m_startFreqXRange, m_stopFreqXRange);
            }
        }

        /// <summary>
        /// Sets the X axis and the frequency range of some traces.
        /// </summary>
        public void UpdateXCoordinate(double xMin, double xMax, int[] traces)
        {
            SetUpXRange(xMin, xMax);
            foreach (int i in traces)
            {
                Traces[i].StartFreq = xMin;
                Traces[i].StopFreq = xMax;
            }
        }

        /// <summary>
        /// Called with a measurement result; a graph that reads its data from results overrides it.
        /// </summary>
        public virtual void Update(object measResult)
        {
        }

        /// <summary>
        /// Gives the traces the colours of a colour scheme.
        /// </summary>
        public virtual void UpdateColors(CommonColorMetrics colorMetrics, bool needRefresh)
        {
            Color[] colors = colorMetrics.TraceColors;
            Color[] dim = colorMetrics.TraceDimColors;
            for (int i = 0; i < colors.Length && i < Traces.Count; i++)
            {
                Traces[i].NormalColor = colors[i];
                Traces[i].ViewColor = i < dim.Length ? dim[i] : colors[i];
            }
            if (needRefresh)
            {
                Invalidate();
            }
        }

        /// <summary>Draws the frequency mask under the traces.</summary>
        protected override void OnDrawBeforeDataTrace(DrawTraceEventArgs e)
        {
            base.OnDrawBeforeDataTrace(e);
            m_spectralMask.Draw(Coordinate, e.Graphics);
        }

        /// <summary>Draws the display lines, the gate and trigger lines and the reference triangles.</summary>
        protected override void DrawLines(Graphics g)
        {
            base.DrawLines(g);
            foreach (DisplayLine line in new[] { m_refLine, m_ref2Line, m_startLine, m_stopLine, m_nextPtLine, m_trigLevelLine, m_trigTimeLine })
            {
                line.Draw(Coordinate, g, AnnotationOn, -1);
            }
        }

        /// <summary>
        /// Draws the readout of the selected marker at the top right of the graticule.
        /// </summary>
        protected override void UpdateMarkerText(Graphics g)
        {
            bool shown = m_markerReadOut.IsExternalVisibleControl ? m_markerReadOut.Visible : true;
            int selected = SelectedMarker - 1;
            if (!shown || selected < 0 || selected >= Markers.Items.Length || Markers.Items[selected].Mode == MarkerMode.Off)
            {
                return;
            }
            using (Font font = new Font("Arial", 10f))
            using (Brush brush = new SolidBrush(Themes.NormalAnnotColor))
            {
                m_markerResults.Draw(g, Graticule.DrawArea, font, brush);
            }
        }

        /// <summary>
        /// Draws the base texts, then the attenuation and offset above the graticule and the X
        /// axis texts under it.
        /// </summary>
        protected override void DrawAnnotation(Graphics g)
        {
            base.DrawAnnotation(g);
            Rectangle grid = Graticule.DrawArea;
            XAxisAnnotation x = m_annotation.XAxis;
            bool cf = m_annotation.UseCF;
            double xMin = Coordinate.XMin;
            double xMax = Coordinate.XMax;
            x.X1.Value = cf ? (xMin + xMax) / 2 : xMin;
            x.X2.Value = cf ? xMax - xMin : xMax;
            m_mechAtten.Value = Attenuation;

            using (Font font = new Font("Arial", 8.25f))
            using (Brush brush = new SolidBrush(Themes.NormalAnnotColor))
            {
                int top = grid.Top - font.Height - 2;
                int row1 = grid.Bottom + 4;
                int row2 = row1 + font.Height + 2;
                Place(m_mechAtten, grid.Left + 200, top);
                Place(m_elecAtten, grid.Left + 280, top);
                Place(m_refOffset, grid.Left + 360, top);
                Place(x.X1, grid.Left, row1);
                Place(x.X2, grid.Right, row1);
                Place(x.Rbw, grid.Left, row2);
                Place(x.Vbw, grid.Left + grid.Width / 2 + m_annotation.XOffset, row2);
                Place(x.SweepTime, grid.Right, row2);
                Place(x.FreqOffset, grid.Left + grid.Width / 2 + m_annotation.XOffset, row1);
                foreach (TextDisplay text in new[] { m_mechAtten, m_elecAtten, m_refOffset, x.X1, x.Rbw, x.Vbw, x.FreqOffset })
                {
                    text.DrawString(g, font, brush, true);
                }
                x.X2.DrawString(g, font, brush, false);
                if (x.SweepTime.Visible)
                {
                    string sweep = x.SweepTime.FormatedString + (m_annotation.PointsVisible && NumPoints > 0 ? " (" + NumPoints + " pts)" : "");
                    g.DrawString(sweep, font, brush, grid.Right - g.MeasureString(sweep, font).Width, row2);
                }
                if (m_dirtyMarker.Visible)
                {
                    using (Brush dirty = new SolidBrush(m_dirtyMarker.TextColor.IsEmpty ? Themes.NormalAnnotColor : m_dirtyMarker.TextColor))
                    {
                        g.DrawString(m_dirtyMarker.FormatedString, font, dirty, grid.Right - 10, top);
                    }
                }
            }
            m_refPosSymbols.Draw(g, Graticule, Themes.NormalAnnotColor);
        }

        /// <summary>
        /// With mouse control of the markers, a press on the graph selects the marker shown
        /// nearest to it and moves it there.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!MkrsIsMouseEnable || e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            int nearest = -1;
            for (int i = 0; i < Markers.Items.Length; i++)
            {
                MarkerItem item = Markers.Items[i];
                if (item.Mode != MarkerMode.Off && (nearest < 0 || Math.Abs(Coordinate.XTransform(item.X) - e.X) < Math.Abs(Coordinate.XTransform(Markers.Items[nearest].X) - e.X)))
                {
                    nearest = i;
                }
            }
            if (nearest >= 0)
            {
                SelectedMarker = nearest + 1;
                MoveSelectedMarker(XAt(e.X));
            }
        }

        /// <summary>
        /// With mouse control of the markers, moving with the button held drags the selected
        /// marker along the X axis.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int selected = SelectedMarker - 1;
            if (MkrsIsMouseEnable && e.Button == System.Windows.Forms.MouseButtons.Left && selected >= 0 && selected < Markers.Items.Length && Markers.Items[selected].Mode != MarkerMode.Off)
            {
                MoveSelectedMarker(XAt(e.X));
            }
        }

        /// <summary>X value at a pixel column, inside the axis.</summary>
        private double XAt(int pixel)
        {
            IntRange range = Coordinate.HorzIntRange;
            double frac = Math.Max(0.0, Math.Min(1.0, (pixel - range.RangeBegin) / (double)Math.Max(1, range.RangeEnd - range.RangeBegin)));
            double min = Coordinate.XMin;
            double max = Coordinate.XMax;
            if (Coordinate.XScale == ScaleType.Log && min > 0 && max > min)
            {
                return min * Math.Pow(max / min, frac);
            }
            return min + frac * (max - min);
        }

        private static void Place(TextDisplay text, int x, int y)
        {
            text.X = x;
            text.Y = y;
        }
    }
}
