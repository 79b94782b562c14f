using System;
using System.Drawing;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Graph.ColorThemes;
using Agilent.SA.Utils;
using Agilent.SA.Markers;
using Agilent.SA.Types;
using Xsa.MeasCore.Spectrum;
using Xsa.Presentation.DrawEngineBase;
using Drawing = System.Drawing;

namespace Agilent.SA.GPSA
{
    /// <summary>
    ///  The intended use of this control is to display spectrogram in a separated window.
    ///   So, therefore, win form engine is used.
    /// </summary>
	[System.ComponentModel.DesignerCategory("")]
	public class GpsaSpectCtl : Agilent.SA.Graph.DisplayBase
    {
        private Drawing.Font m_spectFont;
        private Drawing.SolidBrush m_spectBrush;
        private Drawing.Pen m_spectPen;

        private Drawing.SolidBrush m_topMarginBrush;
        private Drawing.Pen m_topMarginPen;

        private float m_traceMarkerPosition;

        protected int m_traceMarker;
        protected double m_markerTimeQuery;
        
        /// <summary>
        ///  The color is given from the color ring according to the position.
        /// </summary>
        private BaseHueColorRing m_hueColorRing;
        /// <summary>
        ///  Available color ring list. 0 = 3D gradient scale, 1 = same ring as 0, 2 = mono D, 3 = mono
        /// </summary>
        private BaseHueColorRing[] m_hueRings;

        /// <summary>
        ///  map color scale. Dot colors are determined by these colors.
        /// </summary>
        private Color[] m_userColors;
        /// <summary>
        ///  color out of the display range
        /// </summary>
        private Color m_blankColor;

        /// <summary>
        ///  map color scale size
        /// </summary>
        private int m_userColorSize;

        /// <summary>
        ///  Setting hue position.
        /// </summary>
        protected double m_refHuePositionUI = 1.0;
        /// <summary>
        ///  Setting the reference hue (starting color).
        ///  Hue stands for the color position in the color ring.
        /// </summary>
        protected double m_refHueUI;
        /// <summary>
        ///  Setting the hue offset of the bottom color.
        /// </summary>
        private double m_hueOffset = 240;
        /// <summary>
        ///  Setting the hue (hue means the position in the color ring) offset of the bottom color.
        /// </summary>
        protected double m_bottomHuePositionUI;

        /// <summary>
        ///  map color scale array index for the reference color.
        /// </summary>
        private int m_userColorRefIndex;
        /// <summary>
        ///  map color scale array index for the bottom color.
        /// </summary>
        private int m_userColorBottomIndex;
        /// <summary>
        ///  number of map color scale array from the reference (included) to the bottom (included).
        ///  The colors in the range are displayed on the spectrum pane.
        /// </summary>
        private int m_userColorDisplayRangeSize;

        /// <summary>
        /// enabled when the reference hue change from the main 
        /// </summary>
        protected bool m_calculateColorSelection;

        // theme related
        protected Agilent.SA.Graph.ColorThemes.Type m_colorType;
        // when refresh occurs, theme will be set to it's original value.  We need to remember the current theme.
        protected bool m_themesInitialized;

        // grid height change notification
        public event EventHandler CurrentGridHeightChanged;
        public event EventHandler ProposedGridHeightChanged;

        private bool m_allowHueControl = true;

        // member variables related to performance
        protected bool m_updateColorBar;
        protected Agilent.SA.Types.Themes m_currentTheme = Agilent.SA.Types.Themes.Black;
        protected int m_currentGridHeight;
        protected int m_proposedGridHeight;

        public GpsaSpectCtl()
            :base(1)
        {
            InitializeDisplayData();
        }

        public GpsaSpectCtl(Xsa.Presentation.DrawEngineBase.GTCDrawEngineWpf wpfEngine)
        : base(1, wpfEngine)
        {
            InitializeDisplayData();
        }

        protected void InitializeDisplayData()
        {
            m_spectFont = new Drawing.Font("Arial", 8);
            m_spectBrush = new Drawing.SolidBrush(Drawing.Color.White);
            m_spectPen = new Drawing.Pen(m_spectBrush);

            m_topMarginBrush = new Drawing.SolidBrush(Drawing.Color.Black);
            m_topMarginPen = new Drawing.Pen(m_topMarginBrush);

            //  m_vsaDrawEngineCtl
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IsChanged = false;
            this.IsKeyTranslateEnable = false;
            this.IsRefreshOnChanged = true;
            this.Name = "m_vsaDrawEngineCtl";
            this.SclXStyle = (Xsa.Presentation.DrawEngineBase.XAxisType)Agilent.SA.Graph.DrawEngine.XAxisType.STYLE_RF_LINLOG;
            this.SclYStyle = (Xsa.Presentation.DrawEngineBase.YAxisType)Agilent.SA.Graph.DrawEngine.YAxisType.STYLE_SA_LIN;
            this.Text = "";
            this.Visible = true;

            base.Graticule.ShowScalePDiv = false;
            base.Graticule.ShowYScaleType = false;
            base.Graticule.ShowYTopAnnot = false;
            base.Graticule.ShowYBottomAnnot = false;
            base.Graticule.ShowAnnot = false;
            base.Title = null;
            base.YRef = null;
            base.YCenter = null;
            base.XLeftText = null;
            base.XRightText = null;
            base.Graticule.YMarginBottom = 1;
            base.Graticule.YMarginTop = 2;
            base.Graticule.Yorig = 0;

            base.CGrid.XMaxDecades = 5;
            base.CData.IsDrawOnDataSet = false;
            base.CScale.XStyle = (Xsa.Presentation.DrawEngineBase.XAxisType)Agilent.SA.Graph.DrawEngine.XAxisType.STYLE_RF_LINLOG;

            for (int i = 0; i < base.Traces.Count; i++)
            {
                base.Traces[i].DrawMode = TraceDrawMode.ERASE_AINT_DRAW;
            }

            m_hueRings = new BaseHueColorRing[4];
            m_hueRings[0] = new ThreeDHueColorRing();   // 3D gradient scale, use this for normal case
            m_hueRings[1] = m_hueRings[0];
            m_hueRings[2] = new MonoDColorRing();       // mono D theme
            m_hueRings[3] = new MonoColorRing();        // mono theme

            // set initial color ring to 3D gradient scale
            m_hueColorRing = m_hueRings[0];

            m_blankColor = Color.Black;

            base.CMap.Appearance = (Xsa.Presentation.DrawEngineBase.MapType)Agilent.SA.Graph.DrawEngine.MapType.MAP_COLORED;
            // The user color array must match the map's own color count. CalculateHuePositions
            // scales its indices by this size.
            m_userColorSize = base.CMap.Colors.Length;
            // Set user color map colors.
            m_userColors = new Color[m_userColorSize];
            
            // ColorType is set before SetUserColors so the user array applies to a map that is in
            // user-color mode.
            base.CMap.ColorType = (Xsa.Presentation.DrawEngineBase.MapColorType)Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
            base.CMap.SetUserColors(m_userColors);
            
            base.CMap.ColorType = (Xsa.Presentation.DrawEngineBase.MapColorType)Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
            base.CScale.YCoordinate = (Xsa.Presentation.DrawEngineBase.YCoordType)Agilent.SA.Graph.DrawEngine.YCoordType.MAP_COMPRESS;

            base.AnnXVisible = false;
            base.AnnYVisible = false;

            base.Coordinate.UseVerticalMapPosition = true;

            // This seeds the current grid height before any resize, so CurrentGridHeight has a
            // value before the first OnResize.
            m_currentGridHeight = this.HeightGridRectangle;
        }

        public System.Drawing.Pen SpectPen
        {
            get { return m_spectPen; }
        }

        public System.Drawing.Pen TopMarginPen
        {
            get { return m_topMarginPen; }
        }

        public System.Drawing.SolidBrush MarginFontBrush
        {
            get { return m_spectBrush; }
        }

        public float TraceMarkerPosition
        {
            get { return m_traceMarkerPosition; }
            set
            {
                // Positions above the grid are clamped just above its top and drawn yellow and
                // dashed, showing the marker is off the visible map.
                if (value < this.TopGridRectangle)
                {
                    m_traceMarkerPosition = this.TopGridRectangle > 1 ? this.TopGridRectangle - 1 : 0;
                    if (m_spectPen != null)
                    {
                        m_spectPen.Color = Color.Yellow;
                        m_spectPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    }
                }
                else if (value > this.BottomGridRectangle + 1)
                {
                    // Below the grid the line is parked just below the grid bottom. It is drawn
                    // yellow and dashed.
                    m_traceMarkerPosition = this.BottomGridRectangle > 0 ? this.BottomGridRectangle + 1 : 0;
                    if (m_spectPen != null)
                    {
                        m_spectPen.Color = Color.Yellow;
                        m_spectPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    }
                }
                else
                {
                    // In range, the position is kept as given and drawn as a solid white line.
                    m_traceMarkerPosition = value;
                    if (m_spectPen != null)
                    {
                        m_spectPen.Color = Color.White;
                        m_spectPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    }
                }
            }
        }

        public int TraceMarker
        {
            get { return m_traceMarker; }
            set 
            {
                if (m_traceMarker != value)
                {
                    m_traceMarker = value;
                }
            }
        }

        public double MarkerTimeQuery
        {
            set 
            {
                m_markerTimeQuery = value;
            }
        }

        #region Scale

        public double YMaxScale
        {
            get
            {
                return base.CScale.YMax;
            }
            set
            {
                base.CScale.YMax = value;
            }
        }

        public double YMinScale
        {
            get
            {
                return base.CScale.YMin;
            }
            set
            {
                base.CScale.YMin = value;
            }
        }

        public double XDataMax
        {
            get
            {
                return base.CScale.XDataMax;
            }
            set
            {
                // The min is pulled down first so the scale never holds min greater than max, even
                // briefly.
                if (base.CScale.XDataMin > value)
                {
                    base.CScale.XDataMin = value;
                }
                base.CScale.XDataMax = value;
            }
        }

        public double XDataMin
        {
            get
            {
                return base.CScale.XDataMin;
            }
            set
            {
                // This mirrors XDataMax: the max is raised first so min never exceeds max.
                if (base.CScale.XDataMax < value)
                {
                    base.CScale.XDataMax = value;
                }
                base.CScale.XDataMin = value;
            }
        }

        public Agilent.SA.Graph.DrawEngine.XAxisType XStyle
        {
            get
            {
                return (Agilent.SA.Graph.DrawEngine.XAxisType)base.CScale.XStyle;
            }
            set
            {
                base.CScale.XStyle = (Xsa.Presentation.DrawEngineBase.XAxisType)value;
            }
        }

        #endregion

        #region Graticule

        public int YMarginTopGraticule
        {
            get
            {
                return base.Graticule.YMarginTop;
            }
        }

        #endregion

        #region Control Rectangle-related methods
        /// <summary>
        ///  bottom of the grid rectangle
        /// </summary>
        public int BottomGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetBottom(out value);
                return value;
            }
        }

        /// <summary>
        ///  top of the grid rectangle
        /// </summary>
        public int TopGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetTop(out value);
                return value;
            }
        }
        /// <summary>
        ///  height of the grid rectangle
        /// </summary>
        public int HeightGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetHeight(out value);
                return value;
            }
        }
        /// <summary>
        ///  width of the grid rectangle
        /// </summary>
        public int WidthGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetWidth(out value);
                return value;
            }
        }
        /// <summary>
        ///  left of the grid rectangle
        /// </summary>
        public int XGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetX(out value);
                return value;
            }
        }
        /// <summary>
        ///  top of the grid rectangle
        /// </summary>
        public int YGridRectangle
        {
            get
            {
                int value;

                base.CGrid.GridRectangle.GetY(out value);
                return value;
            }
        }
        #endregion

        #region Coordinate

        public double YMinLinCoordinate
        {
            get
            {
                return base.Coordinate.YMinLin;
            }
            set
            {
                base.Coordinate.YMinLin = value;
            }
        }

        public double YMaxLinCoordinate
        {
            get
            {
                return base.Coordinate.YMaxLin;
            }
            set
            {
                base.Coordinate.YMaxLin = value;
            }
        }
        #endregion
        #region color related

        public double RefHueUI
        {
            get { return m_refHueUI; }
            set { m_refHueUI = value; }
        }

        public double RefHuePositionUI
        {
            get { return m_refHuePositionUI; }
            set { m_refHuePositionUI = value; }
        }

        public double BottomHuePositionUI
        {
            get { return m_bottomHuePositionUI; }
            set { m_bottomHuePositionUI = value; }
        }

        /// <summary>
        /// updates the hue ref for the spectrum colors
        /// </summary>
        public void UpdateRefHue()
        {
            m_calculateColorSelection = true;
        }

        /// <summary>
        /// Should be called to apply the user changed reference position to the spectrum pane
        /// </summary>
        public void UpdateRefHuePosition()
        {
            this.CalculateHuePositions();
            m_calculateColorSelection = true;
        }

        /// <summary>
        /// Should be called to apply the bottom hue position changed by the user to the spectrum pane
        /// </summary>
        public void UpdateBottomHuePosition()
        {
            this.CalculateHuePositions();
            m_calculateColorSelection = true;
        }

        /// <summary>
        /// Update the color map if the m_calculateColorSelection flag is true.
        /// </summary>
        public bool ChangeHueColor()
        {
            bool changed = false;
            if (m_calculateColorSelection)
            {
                SelectHueColors();
                UpdateColorBar();
                m_calculateColorSelection = false;
                changed = true;
            }
            return changed;
        }
        #endregion
        #region new DDMThemes
        public Agilent.SA.Types.Themes CurrentTheme
        {
            get { return m_currentTheme; }
            set { m_currentTheme = value; }
        }

        public void ThemeChanged(Agilent.SA.Types.Themes theme)
        {
            Agilent.SA.Graph.ColorThemes.Type colorType = base.Themes.CurrentValue;
            Agilent.SA.Graph.DrawEngine.MapColorType mapColorType = Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
            Color textColor = Color.White;
            Color drawColor = Color.Black;

            // The first call records the engine's starting theme, so the comparison below only
            // reacts to a real change.
            if (!m_themesInitialized)
            {
                m_colorType = base.Themes.CurrentValue;
                m_themesInitialized = true;
            }

            switch (theme)
            {
                case Agilent.SA.Types.Themes.StandardWhite:
                case Agilent.SA.Types.Themes.Black:
                    colorType = Agilent.SA.Graph.ColorThemes.Type.Normal;
                    mapColorType = Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
                    textColor = Color.White;
                    drawColor = Color.Black;
                    m_blankColor = Color.Black;     // color out of the display range
                    // Black and StandardWhite share the 3D ring with a black blank color. The
                    // reversed themes use the same ring with white.
                    m_hueColorRing = m_hueRings[0]; // set to 3D gradient scale color map
                    m_allowHueControl = true;
                    break;

                case Agilent.SA.Types.Themes.StandardBlack:
                case Agilent.SA.Types.Themes.White:
                    colorType = Agilent.SA.Graph.ColorThemes.Type.Reverse;
                    mapColorType = Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
                    textColor = Color.Black;
                    drawColor = Color.White;
                    m_blankColor = Color.White;     // color out of the display range
                    m_hueColorRing = m_hueRings[1]; // set to the same 3D gradient scale color map
                    m_allowHueControl = true;
                    break;

                case Agilent.SA.Types.Themes.Mono:
                    colorType = Agilent.SA.Graph.ColorThemes.Type.MonoTrue;
                    mapColorType = Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
                    textColor = Color.White;
                    drawColor = Color.Black;
                    m_blankColor = Color.Black;     // color out of the display range
                    m_hueColorRing = m_hueRings[2]; // set to mono D scale color map
                    // Mono rings ignore the user hue. SelectHueColors forces hueRef to 0 when this
                    // is false.
                    m_allowHueControl = false;      // not supporting hue setting
                    break;

                case Agilent.SA.Types.Themes.MonoReverse:
                    colorType = Agilent.SA.Graph.ColorThemes.Type.MonoReverse;
                    mapColorType = Agilent.SA.Graph.DrawEngine.MapColorType.USER_COLOR;
                    textColor = Color.Black;
                    drawColor = Color.White;
                    m_blankColor = Color.White;     // color out of the display range
                    m_hueColorRing = m_hueRings[3]; // set to mono scale color map
                    m_allowHueControl = false;      // not supporting hue setting
                    break;
            }
            
            // Pens, brushes and the map are restyled only when the engine color type actually
            // changes. Setting the flag makes the next ChangeHueColor rebuild the scale with the
            // new ring and blank color.
            if (colorType != m_colorType)
            {
                base.Themes.CurrentValue = colorType;
                
                base.CMap.ColorType = (Xsa.Presentation.DrawEngineBase.MapColorType)mapColorType;
                // These set the colors of shared pen and brush objects. OnDrawAfterData and
                // TraceMarkerPosition draw with the same instances.
                MarginFontBrush.Color = textColor;
                SpectPen.Color = textColor;
                TopMarginPen.Color = drawColor;

                m_calculateColorSelection = true;
                m_colorType = colorType;
            }
        }
        #endregion

        #region SetSpectrumMap
        public void InitializeSpectrogramMap(Xsa.Presentation.DrawEngineBase.IDataScan theDataScan)
        {
            base.DataScan = theDataScan;
            // Initialize intensity map.
            base.CMap.IsHeightFixed = true;
            base.CMap.FirstScan = 0;
        }
        #endregion
        public void SetXMarginDefault(int leftMargin, int rightMargin)
        {
            this.XMarginLeft = leftMargin; 
            this.XMarginRight = rightMargin;
        }
        public int XMarginLeft
        {
            get { return base.Graticule.XMarginLeft; }
            set { base.Graticule.XMarginLeft = value; }

        }

        public int XMarginRight
        {
            get { return base.Graticule.XMarginRight; }
            set { base.Graticule.XMarginRight = value; }

        }
        public int YMarginTop
        {
            get { return base.Graticule.YMarginTop; }
            set { base.Graticule.YMarginTop = value; }
        }
        public int YMarginBottom
        {
            get { return base.Graticule.YMarginBottom; }
            set { base.Graticule.YMarginBottom = value; }
        }
        public int TopMargin
        {
            get { return base.Margin.Top; }
        }

        public int BottomMargin
        {
            get { return base.Margin.Bottom; }
        }
        public bool NeedToUpdateColorBar
        {
            get { return m_updateColorBar; }
        }
        public int CurrentGridHeight
        {
            get { return m_currentGridHeight; }
        }
        public int ProposedGridHeight
        {
            get { return m_proposedGridHeight; }
        }

        public bool HeightFixed
        {
            get { return base.IsHeightFixed; }
            set { base.IsHeightFixed = value; }
        }

        public bool MapRefPositionFixed
        {
            get { return base.IsFirstScanFixed; }
            set { base.IsFirstScanFixed = value; }
        }

        public int MapRefPosition
        {
            get
            {
                return base.FirstScan;
            }
            set 
            {
                base.FirstScan = value;
            }
        }

        public Agilent.SA.Graph.ScaleType XAxisScale
        {
            get { return base.Coordinate.XScale; }
            set { base.Coordinate.XScale = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_spectFont != null)
                {
                    m_spectFont.Dispose();
                    m_spectFont = null;
                }
                if (m_spectBrush != null)
                {
                    m_spectBrush.Dispose();
                    m_spectBrush = null;
                }
                if (m_spectPen != null)
                {
                    m_spectPen.Dispose();
                    m_spectPen = null;
                }

                if (m_topMarginBrush != null)
                {
                    m_topMarginBrush.Dispose();
                    m_topMarginBrush = null;
                }
                if (m_topMarginPen != null)
                {
                    m_topMarginPen.Dispose();
                    m_topMarginPen = null;
                }
            }
            base.Dispose(disposing);
        }

        public void Clear()
        {
            base.CData.Clear();
        }
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Top margin sits one pixel above the control margin, clamped at 0, so the two
            // top-margin lines are drawn inside it.
            base.Graticule.YMarginTop = base.Margin.Top > 0 ? base.Margin.Top - 1 : 0;
            // The height is read after base.OnResize so it reflects the new layout before
            // listeners are told.
            m_currentGridHeight = this.HeightGridRectangle;

            if (CurrentGridHeightChanged != null)
            {
                CurrentGridHeightChanged(this, e);
            }
        }
        #region drawing
        protected override void OnDrawAfterBackground(Agilent.SA.Graph.DrawEngine.DrawTraceEventArgs e)
        {
            base.OnDrawAfterBackground(e);
        }
        protected override void OnDrawAfterData(Agilent.SA.Graph.DrawEngine.DrawTraceEventArgs e)
        {
            base.OnDrawAfterData(e);

            Drawing.Graphics graphics = e.Graphics;
            double markerTime;
            int traceMarker;

            traceMarker = m_traceMarker;

            // Show trace marker, start time, X-coordinate of trace marker in
            // the upper left corner, if Annotation is ON.
            if (AnnotationOn)
            {
                graphics.DrawString("Trace", m_spectFont, m_spectBrush, 1, 1);
                markerTime = m_markerTimeQuery;
                graphics.DrawString(traceMarker.ToString(), m_spectFont, m_spectBrush, 1, 15);
                graphics.DrawString("Start", m_spectFont, m_spectBrush, 1, 30);
                graphics.DrawString("Time", m_spectFont, m_spectBrush, 1, 45);
                graphics.DrawString("(s)", m_spectFont, m_spectBrush, 1, 60);
                if (Double.IsNaN(markerTime))
                    graphics.DrawString("---", m_spectFont, m_spectBrush, 1, 75);
                else
                {
                    graphics.DrawString(markerTime.ToString("F4"), m_spectFont, m_spectBrush, 1, 75);
                }
            }
            int lft = this.XGridRectangle;
            int rt = this.XGridRectangle + this.WidthGridRectangle;
            int top = 0;
            int bottom = top;

            // Two one-pixel lines at y=0 and y=1 cover the top margin with the draw color across
            // the grid width.
            graphics.DrawLine(m_topMarginPen, lft, top, rt, bottom);
            top++;
            bottom++;
            graphics.DrawLine(m_topMarginPen, lft, top, rt, bottom);

            int left = this.XGridRectangle;
            int right = this.XGridRectangle + this.WidthGridRectangle;
            // TraceMarkerPosition also set the pen's color and dash style, so the line shows
            // whether the marker is inside the grid.
            float y1 = TraceMarkerPosition;
            float y2 = TraceMarkerPosition;
            graphics.DrawLine(m_spectPen, left, y1, right, y2);
        }

        public event System.EventHandler OnCustomMarkerWork;

        protected override void OnDrawCustomMarker(Agilent.SA.Graph.DrawEngine.DrawTraceEventArgs e)
        {
            if (OnCustomMarkerWork != null) this.OnCustomMarkerWork.Invoke(this, EventArgs.Empty);

            base.OnDrawCustomMarker(e);
        }

        protected override void UpdateMarkers()
        {
        }

        protected override void UpdateMarkerText(Drawing.Graphics g)
        {
        }
        #endregion
        #region private methods

        protected void CalculateHuePositions()
        {
            // Find the starting index of the color ring.
            // Darkest color.
            m_userColorRefIndex = (int)Math.Round(((m_userColorSize - 1) * m_refHuePositionUI), MidpointRounding.AwayFromZero);
            // brightest color.
            m_userColorBottomIndex = (int)Math.Round(((m_userColorSize - 1) * m_bottomHuePositionUI), MidpointRounding.AwayFromZero);

            // Count the number of colors to be displayed.
            m_userColorDisplayRangeSize = m_userColorRefIndex - m_userColorBottomIndex + 1;
        }
        /// <summary>
        /// Select the colors for the spectrum graph according to the current reference position, hue and offsets
        /// </summary>
        protected void SelectHueColors()
        {
            // Find the start, step, end indices of the selected range.
            int nStart;
            int nEnd;
            int nNumberOfSteps = m_userColorDisplayRangeSize;
            int hueColorRingIndex;
            double stepWidth = 0.0;
            double hueRef = m_refHueUI;
            double colorRingOffset = m_hueOffset;
            if (!m_allowHueControl)
                hueRef = 0;     // not change the default color

            // Empty range: nothing is hue-colored and the two blank loops fill the array. The
            // first runs from m_userColorSize - 1 down past the ref index, the second from the ref
            // index down to 0.
            if (nNumberOfSteps <= 0)
            {
                nStart = m_userColorSize - (m_userColorRefIndex + 1);
                nNumberOfSteps = 0;
                nEnd = m_userColorRefIndex + 1;
            }
            else if (nNumberOfSteps == 1)
            {
                // A single color: the ref slot (also the bottom slot) takes the reference hue,
                // and nEnd is the bottom index as below, so the blank loops cover the rest.
                nStart = m_userColorSize - (m_userColorRefIndex + 1);
                nEnd = m_userColorSize - nStart - nNumberOfSteps;
                m_userColors[m_userColorRefIndex] = m_hueColorRing.GetColorAtHueInDegrees(hueRef);
            }
            else
            {
                // nStart is the count of slots above the ref index, so nEnd = size - nStart -
                // steps equals the bottom index. Example: size 256, ref 200, bottom 100 gives
                // nStart 55, steps 101, nEnd 100.
                nStart = m_userColorSize - (m_userColorRefIndex + 1);
                nEnd = m_userColorSize - nStart - nNumberOfSteps;
                // The full offset (240 degrees by default) is spread over the range. The last
                // interior step reaches offset*(steps-2)/steps, so it stops just short of the
                // bottom color.
                stepWidth = colorRingOffset / nNumberOfSteps;
                // Both ends are set directly so the ref slot shows exactly hueRef and the bottom
                // slot shows hueRef plus the offset.
                m_userColors[m_userColorRefIndex] = m_hueColorRing.GetColorAtHueInDegrees(hueRef);
                m_userColors[m_userColorBottomIndex] = m_hueColorRing.GetColorAtHueInDegrees(hueRef + colorRingOffset);

            }
            // Make everything above the starting index the blank color, i.e. 
            // off limits.
            for (int j = nStart + nNumberOfSteps + nEnd - 1; j > m_userColorRefIndex; j--)
            {
                m_userColors[j] = m_blankColor;
            }
            // Step through the colors, calculating them from the current hue reference.
            int stepCount = 1;
            // nNumberOfSteps + nEnd - 2 equals ref index - 1, so only the slots strictly between
            // ref and bottom are filled. The hue rises from the ref toward the bottom.
            for (int index = nNumberOfSteps + nEnd - 2; index > m_userColorBottomIndex; index--)
            {
                m_userColors[index] = m_hueColorRing.GetColorAtHueInDegrees(hueRef + (stepWidth * stepCount));
                stepCount++;
            }

            // Everything below nEnd is off limits, make it the proper color
            // (both white or black)
            for (int i = nEnd - 1; i > -1; i--)
            {
                m_userColors[i] = m_blankColor;
            }

            // The new colors reach the map only when UpdateColorBar runs. ChangeHueColor calls it
            // right after this.
            m_updateColorBar = true;
        }

        public void UpdateColorBar()
        {
            if (m_updateColorBar)
            {
                base.CMap.SetUserColors(m_userColors);
                m_updateColorBar = false;
            }
        }

        #endregion

        protected override void OnRenderSize(SizeChangedCalledEventArgs e)
        {
            base.OnRenderSize(e);

            if (m_drawEngineWinform != null)
            {
                // Render height minus both margins, plus 2 pixels. The result is clamped at zero,
                // and listeners are notified only when it changes.
                int newHeight = System.Convert.ToInt32(Math.Round(e.Height)) + 1 - TopMargin - BottomMargin + 1;
                newHeight = newHeight < 0 ? 0 : newHeight;
                if (newHeight != m_proposedGridHeight)
                {
                    m_proposedGridHeight = newHeight;
                    if (ProposedGridHeightChanged != null)
                    {
                        ProposedGridHeightChanged(this, e);
                    }
                }
            }
        }

        public GTCDrawEngineWpf GetDrawEngine()
        {
            GTCDrawEngineWpf engineWpf;
            this.GetEngineControl(out engineWpf);
            return engineWpf;
        }
	}
#region TraceDataVector
    [System.ComponentModel.DesignerCategory("")]
    public class TraceDataVector : Xsa.Presentation.DrawEngineBase.IDataScan
    {
        private Agilent.SA.Utils.DataVector m_dataVector;
        private SpectrumCollection m_spectrums;
        private bool m_suspendResultUpdate;

        public TraceDataVector(Agilent.SA.Utils.DataVector dv, SpectrumCollection sc)
        {
            m_dataVector = dv;
            m_spectrums = sc;
        }

        #region IDataScan Members

        public override int Scan
        {
            get {return m_dataVector.Scan;}
            set {m_dataVector.Scan = value;}
        }
        public override int Scans
        {
            get { return m_dataVector.Scans; }
            set { m_dataVector.Scans = value; }
        }
        public override System.Array DataAtScan(int iScan)
        {
            return m_dataVector.DataAtScan(iScan);
        }

        public System.Array DataAtScan2(int iScan)
        {
            return m_dataVector.DataAtScan2(iScan);
        }

        public override int ScanId
        {
            get { return m_dataVector.ScanId; }
        }
        public override int ScanAtId(int iScanId)
        {
            return m_dataVector.ScanAtId(iScanId);
        }

        public override int ScanAtTime(double timeSec)
        {
            int index = m_spectrums.FindIndexOfZ(timeSec);
            // The collection is stored in time order, while scans count the other way. With 10
            // slots, index 0 maps to scan 9. A miss leaves the scan below 0, which is normalized
            // to -1.
            int scan = m_spectrums.NumSlots - 1 - index;  // invert order to scan ordertime order
            if (scan < 0) scan = -1;
            return scan;
        }
        
        public override int ScanAtDuration(ref double dDuration, int iScan, int nMaxScans)
        {
            double endtime = TimeAtScan(iScan);
            double stoptime = endtime + dDuration;

            // Check for endtime corresponding to a scan other than our scan
            double laststoptime = TimeAtScan(iScan - 1 + nMaxScans);
            if (laststoptime < stoptime)
                stoptime = laststoptime;

            return ScanAtTime(stoptime);
        }

        public override int ScanAtTimeNear(double timeSec, int scanFirst, int scanLast, int scanNear)
        {
            int scan = ScanAtTime(timeSec);
            if (scan < scanFirst) scan = scanFirst;
            if (scan > scanLast) scan = scanLast;
            return scan;
        }

        public override double TimeAtScan(int iScan)
        {
            double value = Double.NaN;
            if (!m_suspendResultUpdate)
                value = m_spectrums.FindZValueFromYArrayIndex(m_spectrums.NumValidSlots - 1 - iScan); // invert order to time exposure order
            return value;
        }

        public override double DurationScans(int iScan, int nScans)
        {
            double endtime = TimeAtScan(iScan);
            double stoptime = TimeAtScan(iScan + nScans - 1);
            // Scan times fall as the scan index rises, so the first scan's time minus the last
            // one's is positive.
            return (endtime - stoptime);
        }

	    public double MarkerTimeQuery(int traceMarker)
	    {
		    return m_dataVector.MarkerTimeQuery(traceMarker);
	    }

        public Agilent.SA.Utils.DataVector DataVector
        {
            get { return m_dataVector; }
        }

        public bool SuspendResultUpdate
        {
            get { return m_suspendResultUpdate; }
            set { m_suspendResultUpdate = value; }
        }

        #endregion
    }
#endregion TraceDataVector

#region Color Map Rings
    /// <summary>
    ///  base hue color ring class
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public abstract class BaseHueColorRing
    {
        protected int _colorIndexMax;
        protected int _colorIndexMin;
        protected int _maxColorsInRing;
        protected int _hueColorRingSize;
        protected double _degreePerHueIndex;

        protected Color[] m_hueColorRing;

        public int HueColorRingSize { get { return _hueColorRingSize; } }

        public BaseHueColorRing() { }

        /// <summary>
        /// Returns the color of the ring at the given hue, default implementation is to use the ring.
        /// </summary>
        /// <param name="hue">hue in degrees</param>
        /// <returns>system.drawing.color</returns>
        public virtual Color GetColorAtHueInDegrees (double hue)
        {
            // Modulo wraps hues of 360 degrees or more. A negative hue gives a negative index here
            // and would go outside the array.
            int index = this.GetIndexFromHueDegrees(hue) % _hueColorRingSize;

            return m_hueColorRing[index];
        }

        /// <summary>
        /// Gets the RGB values for the color index, walking through six segments of the hue ring.
        /// </summary>
        /// <param name="index">passed color index</param>
        /// <param name="red">red return value</param>
        /// <param name="green">green return value</param>
        /// <param name="blue">blue return value</param>
        public virtual void GetRGBFromIndex(int index, out int red, out int green, out int blue)
        {
            // The ring walks six segments of _colorIndexMax steps each. With a max of 255, index
            // 300 lands in segment two: red 210, green 255, blue 0.
            int colorIndex = index % _maxColorsInRing;
            int step = 0;
            // ++step inside each test moves the segment bound up one step at a time, so the order
            // of these branches matters.
            if (colorIndex < (_colorIndexMax * ++step))				// R fixed, G ascends
            {
                red = _colorIndexMax;
                green = colorIndex - (_colorIndexMax * (step - 1));
                blue = _colorIndexMin;
            }
            else if (colorIndex < (_colorIndexMax * ++step))			// R descends, G fixed
            {
                red = (_colorIndexMax * step) - colorIndex;
                green = _colorIndexMax;
                blue = _colorIndexMin;
            }
            else if (colorIndex < (_colorIndexMax * ++step))		// G fixed, B ascends
            {
                red = _colorIndexMin;
                green = _colorIndexMax;
                blue = colorIndex - (_colorIndexMax * (step - 1));
            }
            else if (colorIndex < (_colorIndexMax * ++step))			// G descends, B fixed
            {
                red = _colorIndexMin;
                green = (_colorIndexMax * step) - colorIndex;
                blue = _colorIndexMax;
            }
            else if (colorIndex < (_colorIndexMax * ++step))		// R ascends, B fixed
            {
                red = colorIndex - (_colorIndexMax * (step - 1));
                green = _colorIndexMin;
                blue = _colorIndexMax;
            }
            else													// R fixed, B descends
            {
                // Step is raised to 6 so blue falls from max at the start of the last segment to 1
                // at its end.
                ++step;
                red = _colorIndexMax;
                green = _colorIndexMin;
                blue = (_colorIndexMax * step) - colorIndex;
            }
        }

        /// <summary>
        /// Gets the index for the color specified by the hue, supports negative and >= 360 degree inputs
        /// </summary>
        /// <param name="hue"></param>
        /// <returns></returns>
        public virtual int GetIndexFromHueDegrees(double hue)
        {
            double exactIndex = hue / _degreePerHueIndex;
            double floor = Math.Floor(exactIndex);
            double remainder = exactIndex - floor;
            int index = (int)floor;
            // The fractional part is in index units, so it rounds up from half an index.
            if (remainder >= 0.5) index++;
            return index;
        }
    }
    #endregion

    /// <summary>
    /// 3D gradient scale color map per phase noise mask
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class ThreeDHueColorRing : BaseHueColorRing
    {
        public ThreeDHueColorRing()
        {
            _colorIndexMax = 255;
            _colorIndexMin = 0;
            // Six segments of 255 give 1530 colors, about 0.235 degrees per index.
            _maxColorsInRing = _colorIndexMax * 6;
            _hueColorRingSize = _maxColorsInRing;
            _degreePerHueIndex = 360.0 / _hueColorRingSize;

            m_hueColorRing = new Color[_hueColorRingSize];

            int red, green, blue;
            for (int i = 0; i < _hueColorRingSize; ++i)
            {
                GetRGBFromIndex(i, out red, out green, out blue);			// full color array
                m_hueColorRing[i] = Color.FromArgb(255, red, green, blue);
            }
        }
    }

    /// <summary>
    /// Flat color map per phase noise mask
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class FlatHueColorRing : ThreeDHueColorRing
    {
        protected int m_colorOffset = 510;

        public FlatHueColorRing() { }

        public override void GetRGBFromIndex(int index, out int red, out int green, out int blue)
		{
			// The offset of 510 (two segments) starts the ring at the G-fixed, B-ascending
			// segment.
			base.GetRGBFromIndex(index + m_colorOffset, out red, out green, out blue);			
		}
    }

    /// <summary>
    /// Mono scale color map per phase noise mask
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class MonoColorRing : BaseHueColorRing
    {
        public MonoColorRing()
        {
            _colorIndexMax = 214;
            _colorIndexMin = 21;
            _maxColorsInRing = 256;
            // This gives gray levels 21 to 214, 194 entries, each about 1.86 degrees. The darkest
            // and lightest values are left out.
            _hueColorRingSize = _colorIndexMax - _colorIndexMin + 1;
            _degreePerHueIndex = 360.0 / _hueColorRingSize;

            m_hueColorRing = new Color[_hueColorRingSize];

            int index = _colorIndexMin;
            int red, green, blue;
            for (int i = 0; i < _hueColorRingSize; ++i)
            {
                GetRGBFromIndex(index++, out red, out green, out blue);			// full color array
                m_hueColorRing[i] = Color.FromArgb(255, red, green, blue);
            }
        }

        public override void GetRGBFromIndex(int index, out int red, out int green, out int blue)
        {
            int colorIndex = index % _maxColorsInRing;

            red = colorIndex;
            green = colorIndex;
            blue = colorIndex;
        }
    }

    /// <summary>
    /// Mono D scale color map per phase noise mask
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class MonoDColorRing : BaseHueColorRing
    {
        public MonoDColorRing()
        {
            _colorIndexMax = 214;
            _colorIndexMin = 21;
            _maxColorsInRing = 256;
            _hueColorRingSize = _colorIndexMax - _colorIndexMin + 1;
            _degreePerHueIndex = 360.0 / _hueColorRingSize;

            m_hueColorRing = new Color[_hueColorRingSize];

            // The index counts down from 214, so this ring runs from gray 214 to gray 21, darker
            // at higher hue.
            int index = _colorIndexMax;
            int red, green, blue;
            for (int i = 0; i < _hueColorRingSize; ++i)
            {
                GetRGBFromIndex(index--, out red, out green, out blue);			// full color array
                m_hueColorRing[i] = Color.FromArgb(255, red, green, blue);
            }
        }

        public override void GetRGBFromIndex(int index, out int red, out int green, out int blue)
        {
            int colorIndex = index % _maxColorsInRing;

            red = colorIndex;
            green = colorIndex;
            blue = colorIndex;
        }
    }
}
