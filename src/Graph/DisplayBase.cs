using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.SA.Graph.DrawEngine;
using Xsa.Presentation.DrawEngineBase;
using Rectangle = System.Drawing.Rectangle;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A graph control: a coordinate map over a graticule, trace slots, markers, N dB points,
    /// display lines and annotation texts. Painting runs in this order: background and
    /// graticule, <see cref="OnDrawAfterBackground"/>, <see cref="OnDrawBeforeDataTrace"/>, the
    /// traces that are on, <see cref="OnDrawAfterData"/>, markers, N dB points and display lines,
    /// <see cref="OnDrawCustomMarker"/>, then title and annotation texts.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class DisplayBase : GTCDrawEngineAdapter
    {
        private const int m_numMarkers = 12;

        private CoordMap m_coordinate = new CoordMap();
        private Graticule m_graticule = new Graticule();
        private CScale m_cScale;
        private CGrid m_cGrid;
        private CData m_cData;
        private CDraw m_cDraw = new CDraw();
        private CMap m_cMap = new CMap();
        private Xsa.Presentation.DrawEngineBase.ColorThemes m_themes;
        private TraceCollection m_traces;
        private MarkerDisplay m_markers = new MarkerDisplay(m_numMarkers);
        private NdBPointDisplay m_ndbPoints = new NdBPointDisplay(m_numMarkers);

        private DisplayLine[] m_hDisplayLines = new DisplayLine[0];
        private DisplayLine[] m_extraHLines;
        private bool[] m_extraHStates;
        private DisplayLine[] m_extraVLines;
        private bool[] m_extraVStates;
        private DisplayLine[] m_extraVZeroSpanLines;
        private bool[] m_extraVZeroSpanStates;
        private DisplayLine[] m_extraVMainCHLines = NewLines<VertDisplayLine>(8);
        private bool[] m_extraVMainCHStates = new bool[8];
        private DisplayLine[] m_extraVSubCHLines = NewLines<VertDisplayLine>(12);
        private bool[] m_extraVSubCHStates = new bool[12];
        private DisplayLine m_pnoiseHorzLine = new HorizDisplayLine();
        private DisplayLine m_pnoiseVertLine = new VertDisplayLine();
        private bool[] m_pnoiseStates = new bool[2];

        /// <summary>Title text, shown centred above the graticule.</summary>
        protected TextDisplay m_title = new TextDisplay("", "");
        private TextDisplay m_yRef = new TextDisplay("Ref", "dBm");
        private TextDisplay m_yCenter = new TextDisplay("Center", "dBm");
        private TextDisplay m_xLeftText = new SimpleTextDisplay("", "Hz");
        private TextDisplay m_xRightText = new SimpleTextDisplay("", "Hz");

        private bool m_annotationOn = true;
        private bool m_graticuleOn = true;
        private int m_selectedMarker = 1;
        private int m_numTracesShown;
        private int m_numMarkersShown = m_numMarkers;

        /// <summary>
        /// Creates a graph with a number of trace slots.
        /// </summary>
        public DisplayBase(int totalTraces)
        {
            m_themes = new Xsa.Presentation.DrawEngineBase.ColorThemes(this);
            m_cScale = new CScale(m_coordinate);
            m_cGrid = new CGrid(m_graticule);
            m_drawEngineWinform = this;
            m_cData = new CData(totalTraces);
            Color[] colors = FrameworkPresentation.CommonColorMetrics.DefaultTraceColors;
            BasicTrace[] traces = new BasicTrace[totalTraces];
            for (int i = 0; i < totalTraces; i++)
            {
                Color color = colors[i % colors.Length];
                traces[i] = new BasicTrace(color, color, this, i);
            }
            m_traces = new TraceCollection(traces);
            m_numTracesShown = totalTraces;

            int extra = NumExtraDisplayLines();
            m_extraHLines = NewLines<HorizDisplayLine>(extra);
            m_extraHStates = new bool[extra];
            m_extraVLines = NewLines<VertDisplayLine>(extra);
            m_extraVStates = new bool[extra];
            m_extraVZeroSpanLines = NewLines<VertDisplayLine>(extra);
            m_extraVZeroSpanStates = new bool[extra];
            NumHDisplayLines = 1;

            m_yRef.NameBeforeExternal = true;
            m_yRef.FormatType = "F2";
            m_yRef.X = 100;
            m_yCenter.NameBeforeExternal = true;
            m_yCenter.FormatType = "F2";
            BackColor = Color.Black;
            m_themes.UpdateThemes(false);
        }

        /// <summary>
        /// Creates a graph that also hands out a WPF engine; the graph paints through WinForms.
        /// </summary>
        public DisplayBase(int totalTraces, GTCDrawEngineWpf wpfEngine)
            : this(totalTraces)
        {
            m_drawEngineWpf = wpfEngine;
        }

        /// <summary>The WinForms engine the graph paints with: the graph itself.</summary>
        protected GTCDrawEngineAdapter m_drawEngineWinform;

        private GTCDrawEngineWpf m_drawEngineWpf;

        /// <summary>The WPF engine the graph was created with, or null.</summary>
        public void GetEngineControl(out GTCDrawEngineWpf engine)
        {
            engine = m_drawEngineWpf;
        }

        private static DisplayLine[] NewLines<T>(int count) where T : DisplayLine, new()
        {
            DisplayLine[] lines = new DisplayLine[count];
            for (int i = 0; i < count; i++)
            {
                lines[i] = new T();
            }
            return lines;
        }

        /// <summary>
        /// Number of extra horizontal, vertical and zero-span display lines.
        /// </summary>
        protected virtual int NumExtraDisplayLines()
        {
            return 4;
        }

        #region Parts

        /// <summary>Data-to-pixel map.</summary>
        public CoordMap Coordinate
        {
            get { return m_coordinate; }
        }

        /// <summary>The grid.</summary>
        public Graticule Graticule
        {
            get { return m_graticule; }
        }

        /// <summary>Axis styles and data ranges.</summary>
        public CScale CScale
        {
            get { return m_cScale; }
        }

        /// <summary>Grid settings.</summary>
        public CGrid CGrid
        {
            get { return m_cGrid; }
        }

        /// <summary>Limit links of each trace slot.</summary>
        public CData CData
        {
            get { return m_cData; }
        }

        /// <summary>Limit colours and line types of each slot.</summary>
        public CDraw CDraw
        {
            get { return m_cDraw; }
        }

        /// <summary>Colour map of a map view.</summary>
        public CMap CMap
        {
            get { return m_cMap; }
        }

        /// <summary>Colours of the current theme.</summary>
        public Xsa.Presentation.DrawEngineBase.ColorThemes Themes
        {
            get { return m_themes; }
        }

        /// <summary>Trace slots.</summary>
        public TraceCollection Traces
        {
            get { return m_traces; }
        }

        /// <summary>Markers.</summary>
        public MarkerDisplay Markers
        {
            get { return m_markers; }
        }

        /// <summary>N dB points of the markers.</summary>
        public NdBPointDisplay NdBPts
        {
            get { return m_ndbPoints; }
        }

        #endregion

        #region Display lines

        /// <summary>Horizontal display lines.</summary>
        public DisplayLine[] HDisplayLines
        {
            get { return m_hDisplayLines; }
        }

        /// <summary>Number of horizontal display lines.</summary>
        public int NumHDisplayLines
        {
            get { return m_hDisplayLines.Length; }
            set
            {
                // Lines already handed out stay in place; only the count changes.
                DisplayLine[] lines = NewLines<HorizDisplayLine>(Math.Max(1, value));
                Array.Copy(m_hDisplayLines, lines, Math.Min(m_hDisplayLines.Length, lines.Length));
                m_hDisplayLines = lines;
            }
        }

        /// <summary>Extra horizontal (amplitude) lines.</summary>
        public DisplayLine[] ExtraHDisplayLines
        {
            get { return m_extraHLines; }
        }

        /// <summary>On/off states of the extra horizontal lines.</summary>
        public bool[] ExtraHDisplayLinesStates
        {
            get { return m_extraHStates; }
        }

        /// <summary>Extra vertical (frequency) lines.</summary>
        public DisplayLine[] ExtraVDisplayLines
        {
            get { return m_extraVLines; }
        }

        /// <summary>On/off states of the extra vertical lines.</summary>
        public bool[] ExtraVDisplayLinesStates
        {
            get { return m_extraVStates; }
        }

        /// <summary>Extra vertical lines in zero span (time).</summary>
        public DisplayLine[] ExtraVZeroSpanDisplayLines
        {
            get { return m_extraVZeroSpanLines; }
        }

        /// <summary>On/off states of the zero-span lines.</summary>
        public bool[] ExtraVZeroSpanDisplayLinesStates
        {
            get { return m_extraVZeroSpanStates; }
        }

        /// <summary>Vertical lines of the main channel.</summary>
        public DisplayLine[] ExtraVMainCHDisplayLines
        {
            get { return m_extraVMainCHLines; }
        }

        /// <summary>On/off states of the main-channel lines.</summary>
        public bool[] ExtraVMainCHDisplayLineStates
        {
            get { return m_extraVMainCHStates; }
        }

        /// <summary>Vertical lines of the sub channels.</summary>
        public DisplayLine[] ExtraVSubCHDisplayLines
        {
            get { return m_extraVSubCHLines; }
        }

        /// <summary>On/off states of the sub-channel lines.</summary>
        public bool[] ExtraVSubCHDisplayLineStates
        {
            get { return m_extraVSubCHStates; }
        }

        /// <summary>Horizontal phase-noise line.</summary>
        public DisplayLine PnoiseHorzDisplayLine
        {
            get { return m_pnoiseHorzLine; }
        }

        /// <summary>Vertical phase-noise line.</summary>
        public DisplayLine PnoiseVertDisplayLine
        {
            get { return m_pnoiseVertLine; }
        }

        /// <summary>On/off states of the horizontal [0] and vertical [1] phase-noise lines.</summary>
        public bool[] PnoiseHorzVertDisplayLinesStates
        {
            get { return m_pnoiseStates; }
        }

        /// <summary>Whether the extra lines are drawn green rather than in the annotation colour.</summary>
        public bool ExtraDisplayLinesGreen { get; set; }

        #endregion

        #region Texts

        /// <summary>Title above the graticule.</summary>
        public string Title
        {
            get { return m_title.Name; }
            set
            {
                m_title.Name = value ?? "";
                Changed();
            }
        }

        /// <summary>Reference level text.</summary>
        public TextDisplay YRef
        {
            get { return m_yRef; }
            set { m_yRef = value; }
        }

        /// <summary>Centre level text.</summary>
        public TextDisplay YCenter
        {
            get { return m_yCenter; }
            set { m_yCenter = value; }
        }

        /// <summary>Text under the left end of the X axis.</summary>
        public TextDisplay XLeftText
        {
            get { return m_xLeftText; }
            set { m_xLeftText = value; }
        }

        /// <summary>Text under the right end of the X axis.</summary>
        public TextDisplay XRightText
        {
            get { return m_xRightText; }
            set { m_xRightText = value; }
        }

        #endregion

        #region Settings

        /// <summary>Whether the annotation texts are drawn.</summary>
        public bool AnnotationOn
        {
            get { return m_annotationOn; }
            set
            {
                m_annotationOn = value;
                Changed();
            }
        }

        /// <summary>Whether the grid and its side labels are drawn.</summary>
        public bool GraticuleOn
        {
            get { return m_graticuleOn; }
            set
            {
                m_graticuleOn = value;
                Changed();
            }
        }

        /// <summary>Selected marker, from 1.</summary>
        public int SelectedMarker
        {
            get { return m_selectedMarker; }
            set
            {
                bool changed = m_selectedMarker != value;
                m_selectedMarker = value;
                m_markers.SelectedMarkerNum = value;
                Changed();
                if (changed && SelectMarkerNumChanged != null)
                {
                    SelectMarkerNumChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Raised when another marker is selected.</summary>
        public event EventHandler SelectMarkerNumChanged;

        /// <summary>Raised when the selected marker is moved on the graph.</summary>
        public event EventHandler SelectMarkerXChanged;

        /// <summary>
        /// Moves the selected marker to an X value, as dragging it on the graph does, and raises
        /// <see cref="SelectMarkerXChanged"/>.
        /// </summary>
        protected void MoveSelectedMarker(double x)
        {
            m_markers[m_selectedMarker - 1].X = x;
            Changed();
            if (SelectMarkerXChanged != null)
            {
                SelectMarkerXChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Number of trace slots drawn, from the first.</summary>
        public int NumOfTraces
        {
            get { return m_numTracesShown; }
            set { m_numTracesShown = Math.Min(value, m_traces.Count); }
        }

        /// <summary>Number of markers drawn, from the first.</summary>
        public int NumOfMarkers
        {
            get { return m_numMarkersShown; }
            set { m_numMarkersShown = value; }
        }

        /// <summary>Whether the X annotation is drawn.</summary>
        public bool AnnXVisible { get; set; }

        /// <summary>Whether the Y annotation is drawn.</summary>
        public bool AnnYVisible { get; set; }

        /// <summary>Style of the X axis.</summary>
        public Xsa.Presentation.DrawEngineBase.XAxisType SclXStyle
        {
            get { return m_cScale.XStyle; }
            set { m_cScale.XStyle = value; }
        }

        /// <summary>Style of the Y axis.</summary>
        public Xsa.Presentation.DrawEngineBase.YAxisType SclYStyle
        {
            get { return m_cScale.YStyle; }
            set { m_cScale.YStyle = value; }
        }

        /// <summary>Whether a setting changed since the last paint.</summary>
        public bool IsChanged { get; set; }

        /// <summary>Whether a setting change repaints the graph at once.</summary>
        public bool IsRefreshOnChanged { get; set; }

        /// <summary>Whether keys move the markers.</summary>
        public bool IsKeyTranslateEnable { get; set; }

        /// <summary>Whether the graph margins carry annotation.</summary>
        public bool ShowGraphMarginAnnotation { get; set; }

        /// <summary>
        /// Records a setting change and repaints if <see cref="IsRefreshOnChanged"/> is set.
        /// </summary>
        protected void Changed()
        {
            IsChanged = true;
            if (IsRefreshOnChanged && IsHandleCreated)
            {
                Refresh(Xsa.Presentation.DrawEngineBase.RefreshType.DrawImmediately);
            }
        }

        /// <summary>
        /// Sets the X range shown.
        /// </summary>
        public void SetUpXRange(double xMin, double xMax)
        {
            m_coordinate.XMin = xMin;
            m_coordinate.XMax = xMax;
            Changed();
        }

        /// <summary>
        /// Sets the Y range of a linear axis.
        /// </summary>
        public void SetUpYRange(double yMin, double yMax)
        {
            m_coordinate.YMinLin = yMin;
            m_coordinate.YMaxLin = yMax;
            Changed();
        }

        /// <summary>
        /// Floats a control over the graph.
        /// </summary>
        public void Add(Control control)
        {
            Controls.Add(control);
            control.BringToFront();
        }

        #endregion

        #region Painting

        /// <inheritdoc/>
        protected override Rectangle DataArea
        {
            get
            {
                m_graticule.Layout(ClientSize);
                // A map's scan texts and trace-marker line lie in the margins.
                if (m_dataScan != null)
                {
                    return ClientRectangle;
                }
                return Rectangle.Inflate(m_graticule.DrawArea, 1, 1);
            }
        }

        /// <summary>Called after the background and graticule are drawn; raises <see cref="DrawAfterBackground"/>.</summary>
        protected virtual void OnDrawAfterBackground(DrawTraceEventArgs e)
        {
            if (DrawAfterBackground != null)
            {
                DrawAfterBackground(this, e);
            }
        }

        /// <summary>Raised after the background and graticule are drawn, before the traces.</summary>
        public event EventHandler<DrawTraceEventArgs> DrawAfterBackground;

        /// <summary>Called before the traces are drawn.</summary>
        protected virtual void OnDrawBeforeDataTrace(DrawTraceEventArgs e)
        {
        }

        /// <summary>Called after the traces are drawn.</summary>
        protected virtual void OnDrawAfterData(DrawTraceEventArgs e)
        {
        }

        /// <summary>Called after markers and lines, before the annotation texts.</summary>
        protected virtual void OnDrawCustomMarker(DrawTraceEventArgs e)
        {
        }

        /// <summary>Brings the markers up to date before they are drawn.</summary>
        protected virtual void UpdateMarkers()
        {
        }

        /// <summary>Draws the marker readout.</summary>
        protected virtual void UpdateMarkerText(Graphics g)
        {
        }

        /// <summary>
        /// Paints the whole graph on a Graphics, in the order given in the class summary.
        /// </summary>
        public override void DrawAll(Graphics g)
        {
            m_graticule.Layout(ClientSize);
            m_coordinate.SetArea(m_graticule.DrawArea);
            m_coordinate.YDivision = m_graticule.YDivision;
            DrawTraceEventArgs e = new DrawTraceEventArgs(g);

            g.Clear(BackColor);
            if (m_graticuleOn)
            {
                m_graticule.CurrentColor = m_themes.GraticuleColor;
                m_graticule.Draw(g);
            }
            OnDrawAfterBackground(e);
            OnDrawBeforeDataTrace(e);

            System.Drawing.Region clip = g.Clip;
            g.SetClip(Rectangle.Inflate(m_graticule.DrawArea, 1, 1));
            lock (m_traces)
            {
                DrawMap(g);
                for (int i = 0; i < m_numTracesShown; i++)
                {
                    // With a map attached, a trace in the map's scan mode feeds the map and is
                    // not drawn as a line.
                    if (m_traces[i].On && !(m_dataScan != null && m_traces[i].DrawMode == TraceDrawMode.ERASE_AINT_DRAW))
                    {
                        m_traces[i].Draw(m_coordinate, g);
                    }
                }
            }
            // What a graph draws after its data may lie in the margins (texts, colour bars).
            g.Clip = clip;
            OnDrawAfterData(e);
            g.SetClip(Rectangle.Inflate(m_graticule.DrawArea, 1, 1));

            UpdateMarkers();
            DrawLines(g);
            m_markers.Draw(m_coordinate, g, m_themes.NormalAnnotColor, m_numMarkersShown);
            m_ndbPoints.Draw(m_coordinate, g, m_themes.NormalAnnotColor);
            OnDrawCustomMarker(e);
            g.Clip = clip;

            if (m_annotationOn)
            {
                DrawAnnotation(g);
                UpdateMarkerText(g);
            }
            IsChanged = false;
        }

        #region Map

        private IDataScan m_dataScan;
        private bool m_mapConnected;

        /// <summary>
        /// The scans a map view draws as coloured rows under the traces; null for none.
        /// </summary>
        public IDataScan DataScan
        {
            get { return m_dataScan; }
            set
            {
                m_dataScan = value;
                Changed();
            }
        }

        /// <summary>Number of scans the map shows when zoomed; 0 shows one scan per pixel row.</summary>
        public int MaxScans { get; set; }

        /// <summary>Scan shown in the top row while <see cref="IsFirstScanFixed"/> is set.</summary>
        public int FirstScan { get; set; }

        /// <summary>Scan shown in the bottom row of a zoomed map.</summary>
        public int LastScan { get; set; }

        /// <summary>
        /// Whether the map stays on <see cref="FirstScan"/>; otherwise it follows the newest scan,
        /// which is data index 1 on the vertical (map position) axis.
        /// </summary>
        public bool IsFirstScanFixed { get; set; }

        /// <summary>Whether the map height stays fixed.</summary>
        public bool IsHeightFixed { get; set; }

        /// <summary>Starts drawing the map from <see cref="DataScan"/>.</summary>
        public void ConnectEvents()
        {
            m_mapConnected = true;
            Changed();
        }

        /// <summary>Stops drawing the map.</summary>
        public void DisconnectEvents()
        {
            m_mapConnected = false;
        }

        /// <summary>
        /// Draws the scans as rows of the grid, one data index of the vertical axis
        /// (<see cref="CoordMap.YMinLin"/> at the bottom to <see cref="CoordMap.YMaxLin"/> at the
        /// top) per row, data index 1 being the newest scan. Each pixel takes the highest value of
        /// the points under it (X of the points from trace 0, the map's current scan), coloured
        /// through <see cref="CMap"/> over the <see cref="CScale"/> Y range; no data shows the
        /// background.
        /// </summary>
        private void DrawMap(Graphics g)
        {
            Rectangle area = m_graticule.DrawArea;
            PointDStrVector xData = m_traces[0].RawData;
            Color[] colors = m_cMap.Colors;
            if (m_dataScan == null || !m_mapConnected || area.Width <= 0 || area.Height <= 0 || m_traces[0].NumValidPoints < 2 || colors.Length == 0)
            {
                return;
            }
            double x0 = xData[0].X;
            double xStep = xData[1].X - x0;
            int[] first = new int[area.Width];
            int[] last = new int[area.Width];
            for (int px = 0; px < area.Width; px++)
            {
                first[px] = (int)Math.Ceiling((MapX(px, area.Width) - x0) / xStep);
                last[px] = Math.Max(first[px], (int)Math.Ceiling((MapX(px + 1, area.Width) - x0) / xStep) - 1);
            }
            double zSpan = m_coordinate.YMaxLin - m_coordinate.YMinLin;
            int topZ = (int)Math.Round(m_coordinate.YMaxLin);
            int anchor = IsFirstScanFixed ? FirstScan + topZ : m_dataScan.Scans;
            double yMin = m_cScale.YMin;
            double yRange = m_cScale.YMax - yMin;
            int back = BackColor.ToArgb();
            int[] pixels = new int[area.Width * area.Height];
            for (int py = 0; py < area.Height; py++)
            {
                int z = (int)Math.Floor(m_coordinate.YMaxLin - (py + 0.5) * zSpan / area.Height);
                double[] row = m_dataScan.DataAtScan(anchor - z) as double[];
                for (int px = 0; px < area.Width; px++)
                {
                    double v = double.NaN;
                    for (int k = Math.Max(0, first[px]); row != null && k <= last[px] && k < row.Length; k++)
                    {
                        if (double.IsNaN(v) || row[k] > v)
                        {
                            v = row[k];
                        }
                    }
                    int color = back;
                    if (!double.IsNaN(v) && yRange > 0)
                    {
                        int index = (int)((v - yMin) / yRange * (colors.Length - 1));
                        color = colors[Math.Max(0, Math.Min(colors.Length - 1, index))].ToArgb();
                    }
                    pixels[py * area.Width + px] = color;
                }
            }
            using (Bitmap image = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb))
            {
                BitmapData bits = image.LockBits(new Rectangle(0, 0, area.Width, area.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int py = 0; py < area.Height; py++)
                {
                    Marshal.Copy(pixels, py * area.Width, bits.Scan0 + py * bits.Stride, area.Width);
                }
                image.UnlockBits(bits);
                g.DrawImageUnscaled(image, area.Left, area.Top);
            }
        }

        /// <summary>X value at a pixel column from the left of the grid.</summary>
        private double MapX(int column, int width)
        {
            double frac = (double)column / width;
            if (m_coordinate.XScale == ScaleType.Log && m_coordinate.XMin > 0 && m_coordinate.XMax > m_coordinate.XMin)
            {
                return m_coordinate.XMin * Math.Pow(m_coordinate.XMax / m_coordinate.XMin, frac);
            }
            return m_coordinate.XMin + frac * (m_coordinate.XMax - m_coordinate.XMin);
        }

        #endregion

        /// <summary>Draws the display lines of the graph.</summary>
        protected virtual void DrawLines(Graphics g)
        {
            Color extraColor = ExtraDisplayLinesGreen ? Color.Lime : m_themes.NormalAnnotColor;
            foreach (DisplayLine[] lines in new[] { m_hDisplayLines, m_extraHLines, m_extraVLines, m_extraVZeroSpanLines, m_extraVMainCHLines, m_extraVSubCHLines })
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines != m_hDisplayLines)
                    {
                        lines[i].LineColor = extraColor;
                    }
                    lines[i].Draw(m_coordinate, g, m_annotationOn, -1);
                }
            }
            m_pnoiseHorzLine.Draw(m_coordinate, g, m_annotationOn, -1);
            m_pnoiseVertLine.Draw(m_coordinate, g, m_annotationOn, -1);
        }

        /// <summary>
        /// Draws the title, the Y side labels, the scale texts and the level texts.
        /// </summary>
        protected virtual void DrawAnnotation(Graphics g)
        {
            Rectangle grid = m_graticule.DrawArea;
            using (Font font = new Font("Arial", 8.25f))
            using (Font titleFont = new Font("Arial", 10f, FontStyle.Bold))
            using (Brush brush = new SolidBrush(m_themes.NormalAnnotColor))
            {
                if (m_title.Visible && m_title.Name.Length > 0)
                {
                    SizeF size = g.MeasureString(m_title.Name, titleFont);
                    g.DrawString(m_title.Name, titleFont, brush, grid.Left + (grid.Width - size.Width) / 2, 2);
                }
                int textRow = grid.Top - font.Height - 2;
                if (m_yRef != null)
                {
                    m_yRef.Value = m_coordinate.YScale == ScaleType.Log ? m_coordinate.ReferenceLvl : m_coordinate.YMaxLin;
                    m_yRef.Y = textRow;
                    m_yRef.DrawString(g, font, brush, true);
                }
                if (m_yCenter != null)
                {
                    m_yCenter.Value = m_coordinate.GetYAnnotVal(m_graticule.YDivision / 2);
                    m_yCenter.Y = textRow;
                    m_yCenter.DrawString(g, font, brush, true);
                }
                if (m_graticuleOn && m_graticule.ShowAnnot)
                {
                    if (m_graticule.ShowScalePDiv && m_coordinate.YScale == ScaleType.Log)
                    {
                        g.DrawString(m_coordinate.YScalePerDiv.ToString("0.##") + " dB/div", font, brush, 2, textRow);
                    }
                    if (m_graticule.ShowYScaleType)
                    {
                        g.DrawString(m_coordinate.YScale == ScaleType.Log ? "Log" : "Lin", font, brush, 2, grid.Top + m_graticule.LogLinYPos);
                    }
                    // On a short graph only every second (or third...) line is labelled, so the
                    // labels do not overlap.
                    TextDisplay[] side = m_graticule.YSideAnnotation;
                    int step = Math.Max(1, (int)Math.Ceiling((double)font.Height * m_graticule.YDivision / grid.Height));
                    for (int i = 0; i < side.Length && i <= m_graticule.YDivision; i++)
                    {
                        if (i % step != 0 || (i == 0 && !m_graticule.ShowYTopAnnot) || (i == m_graticule.YDivision && !m_graticule.ShowYBottomAnnot))
                        {
                            continue;
                        }
                        side[i].Value = m_coordinate.GetYAnnotVal(i);
                        side[i].X = grid.Left - 3;
                        side[i].Y = grid.Top + i * grid.Height / m_graticule.YDivision - font.Height / 2;
                        side[i].DrawString(g, font, brush, false);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Reports the new size to <see cref="OnRenderSize"/> and repaints.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            OnRenderSize(new SizeChangedCalledEventArgs(Width, Height));
            Invalidate();
        }

        /// <summary>Called with the new size when the graph is resized.</summary>
        protected virtual void OnRenderSize(SizeChangedCalledEventArgs e)
        {
        }
    }
}
