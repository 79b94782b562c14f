/*
 * A Windows Forms user control that hosts a main spectral graph, a single-trace graph and a text
 * box showing frequency counter results. Two flags drive the layout, split screen and frequency
 * count. Their setters and OnResize all route through SetSingleScreenSize or SetSplitScreenSize,
 * so the geometry is rebuilt from the current control size every time. In split mode the main
 * graph takes the upper half and the one-trace graph the lower half; otherwise the one-trace graph
 * is hidden. Update pushes engine state into both graphs, and UpdateFreqCountResult formats the
 * counter reading for the selected marker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.Graph;
using GPSAManualTest;
using Agilent.SA.GpsaEngine;
using Agilent.SA.Spectrum;
using System.Globalization;

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// Defines the GPSA display area using custom draw engine.
    /// </summary>
    public class GPSADisplayControl : UserControl
    {
        /// <summary>
        /// This is the spectral display instance object
        /// </summary>
        private GPSADisplay m_gpsaDisplay;

        /// <summary>
        /// One trace full screen display
        /// </summary>
        private DisplayOneTrace m_displayOneTrace;

        /// <summary>
        /// Frequency Count flag
        /// </summary>
        private bool m_fcpanelOn;

        /// <summary>
        /// This flag tells whether the display has the split screen feature on or not.
        /// </summary>
        bool m_splitScreen;

        /// <summary>
        /// Freqcount display
        /// </summary>
        private TextBox m_freqCountResult;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public GPSADisplayControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// This is a reference to Display.
        /// </summary>
        public GPSADisplay GpsaScreen
        {
            get { return m_gpsaDisplay; }
        }

        /// <summary>
        /// This is a reference to one trace screen display
        /// </summary>
        public SpectralGraph OneTraceScreen
        {
            get { return this.m_displayOneTrace; }
        }

        /// <summary>
        /// Set/get the flag for graticule display (including Y axis numbering)
        /// </summary>
        /// It sets the flag for both display to preserve
        /// the oen trace size.
        public bool GraticuleOn
        {
            set
            {
                // Both graphs receive the same flag so they look alike when split mode is switched
                // on or off.
                this.m_gpsaDisplay.GraticuleOn = value;
                m_displayOneTrace.GraticuleOn = value;
            }
            // Only the main graph is read; it matches the one-trace graph as long as the flag is
            // changed through this property.
            get { return this.m_gpsaDisplay.GraticuleOn; }
        }

        /// <summary>
        /// Annotation
        /// </summary>
        public bool AnnotationOn 
        {
            set
            {
                m_gpsaDisplay.AnnotationOn = value;
                m_displayOneTrace.AnnotationOn = value;
            }
            get { return m_gpsaDisplay.AnnotationOn; }
        }

        /// <summary>
        /// SplitScreen
        /// </summary>
        public bool SplitScreen
        {
            set 
            {
                // Layout is redone only on an actual change, so assigning the current value again
                // costs nothing.
                if (this.m_splitScreen != value)
                {
                    this.m_splitScreen = value;
                    if (this.m_splitScreen == true)
                    {
                        // set US lower half
                        this.SetSplitScreenSize();
                        // Display the one trace screen
                        m_displayOneTrace.Visible = true;
                    }
                    else
                    {
                        // set US  whole US
                        this.SetSingleScreenSize();
                        // The one-trace graph keeps its size while hidden; only its visibility and
                        // the main graph's layout change here.
                        m_displayOneTrace.Visible = false;
                    }
                }
            }
            get
            {
                return m_splitScreen;
            }
        }

        /// <summary>
        /// Frequency Count display turn on/off
        /// </summary>
        public bool FreqCountOn
        {
            set
            {
                // The counter strip takes height from the top of the control, so turning it on or
                // off requires the graphs to be laid out again in whichever mode is active.
                if(this.m_fcpanelOn != value)
                {
                    this.m_fcpanelOn = value;
                    this.m_freqCountResult.Visible = value;
                    // The strip is pinned to the top-left corner, and the layout methods stretch
                    // it to the control's width.
                    this.m_freqCountResult.Location = new Point(0, 0);
                    if (this.SplitScreen == true)
                        this.SetSplitScreenSize();
                    else
                        this.SetSingleScreenSize();

                    if (this.m_fcpanelOn)
                    {
                        // Raising the strip in z-order keeps it drawn above the graph controls.
                        this.m_freqCountResult.BringToFront();
                    }
                }
            }
            get { return this.m_fcpanelOn; }
        }

        /// <summary>
        /// Update Frequency counter results
        /// </summary>
        /// <param name="engine"></param>
        public void UpdateFreqCountResult(GpsaEngine engine)
        {
            // When the counter is off nothing changes, so the text box keeps whatever it last
            // showed.
            if (engine.FreqCntHandler.CounterOn)
            {
                int markerno = this.GpsaScreen.SelectedMarker;
                // Markers are numbered from 1 while Results and Markers are indexed from 0, so
                // marker 1 reads index 0; SelectedMarker starts at 1.
                double data = engine.FreqCntHandler.Results[markerno - 1];
                // gate time
                double gateTime = 0.1;
                string dispText = "Counter:  ";

                {
                    TimeDisplay gatetimeDisp = new TimeDisplay("Gate Time");
                    gatetimeDisp.Value = gateTime;
                    dispText += gatetimeDisp.FormatedString;
                }

                // This is a fresh en-US number format whose group separator is a space and which
                // shows three decimals. For example, 1234567.891 is printed as "1 234 567.891".
                NumberFormatInfo numberInfo = new CultureInfo("en-US", false).NumberFormat;
                numberInfo.NumberGroupSeparator = " ";

                numberInfo.NumberDecimalDigits = 3;

                // A marker in Ref mode gets a delta before its label. The result looks like
                // "Counter:  <gate time>   ΔCount2  1 234 567.891 Hz".
                if (engine.Markers[markerno - 1].Mode == Agilent.SA.UI.MarkerMode.Ref)
                {
                    dispText += "   Δ";
                    dispText += "Count";
                }
                else
                {
                    dispText += "     Count";
                }
                dispText += markerno.ToString();
                dispText += "  ";
                dispText += data.ToString("N", numberInfo);
                dispText += " Hz";

                this.m_freqCountResult.Text = dispText;
            }
        }


        /// <summary>
        /// Updates the display
        /// </summary>
        /// <param name="engine">GPSA engine to process</param>
        public void Update(GpsaEngine engine)
        {
            // Both graphs read the engine while holding its lock. Any other code that locks the
            // engine therefore cannot change it between the two updates.
            lock (engine)
            {
                this.m_gpsaDisplay.Update(engine);
                this.m_displayOneTrace.Update(engine);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; the base call disposes the child
            // controls held in Controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_gpsaDisplay = new GPSADisplay();
            this.m_displayOneTrace = new DisplayOneTrace();
            this.m_freqCountResult = new TextBox();
            this.SuspendLayout();
            // 
            // m_gpsaDisplay
            // 
            this.m_gpsaDisplay.AllowDrop = true;
            this.m_gpsaDisplay.AnnIsLinesTopAuto = true;
            this.m_gpsaDisplay.AnnotationOn = true;
            this.m_gpsaDisplay.AnnXColor = System.Drawing.Color.White;
            this.m_gpsaDisplay.AnnXNumberType = (Xsa.Presentation.DrawEngineBase.NumberType)Agilent.SA.Graph.DrawEngine.NumberType.DB;
            this.m_gpsaDisplay.AnnXTitle = "";
            this.m_gpsaDisplay.AnnXVisible = false;
            this.m_gpsaDisplay.AnnXYIsForeColor = true;
            this.m_gpsaDisplay.AnnYColor = System.Drawing.Color.White;
            this.m_gpsaDisplay.AnnYNumberType = (Xsa.Presentation.DrawEngineBase.NumberType)Agilent.SA.Graph.DrawEngine.NumberType.DB;
            this.m_gpsaDisplay.AnnYTitle = "";
            this.m_gpsaDisplay.AnnYVisible = false;
            this.m_gpsaDisplay.Attenuation = 0;
            this.m_gpsaDisplay.BackColor = System.Drawing.Color.Black;
            this.m_gpsaDisplay.BorderStyle = (Xsa.Presentation.DrawEngineBase.BorderType)Agilent.SA.Graph.DrawEngine.BorderType.None;
            this.m_gpsaDisplay.DataAsStrings = new string[] {
        ""};
            this.m_gpsaDisplay.DataCount = 6;
            this.m_gpsaDisplay.DataXUnit = "";
            this.m_gpsaDisplay.DataYUnit = "";
            this.m_gpsaDisplay.DebugMask = 0;
            this.m_gpsaDisplay.DebugName = "";
            this.m_gpsaDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gpsaDisplay.DrawBarType = (Xsa.Presentation.DrawEngineBase.BarDrawType)Agilent.SA.Graph.DrawEngine.BarDrawType.None;
            this.m_gpsaDisplay.DrawLineWidth = 0F;
            this.m_gpsaDisplay.DrawPointType = (Xsa.Presentation.DrawEngineBase.PointDrawType)Agilent.SA.Graph.DrawEngine.PointDrawType.None;
            this.m_gpsaDisplay.DrawShapeSize = 180;
            this.m_gpsaDisplay.DrawShapeType = (Xsa.Presentation.DrawEngineBase.ShapeDrawType)Agilent.SA.Graph.DrawEngine.ShapeDrawType.None;
            this.m_gpsaDisplay.DrawSymColor = System.Drawing.Color.Lime;
            this.m_gpsaDisplay.DrawSymPilotShape = (Xsa.Presentation.DrawEngineBase.StateType)Agilent.SA.Graph.DrawEngine.StateType.None;
            this.m_gpsaDisplay.DrawSymPilotSize = 15F;
            this.m_gpsaDisplay.DrawSymStateShape = (Xsa.Presentation.DrawEngineBase.StateType)Agilent.SA.Graph.DrawEngine.StateType.None;
            this.m_gpsaDisplay.DrawSymStateSize = 15F;
            this.m_gpsaDisplay.DrawSymType = (Xsa.Presentation.DrawEngineBase.SymbolDrawType)Agilent.SA.Graph.DrawEngine.SymbolDrawType.None;
            this.m_gpsaDisplay.GraticuleOn = true;
            this.m_gpsaDisplay.GridBackColor = System.Drawing.Color.Black;
            this.m_gpsaDisplay.GridBorderColor = System.Drawing.Color.Gray;
            this.m_gpsaDisplay.GridBorderLineWidth = 2F;
            this.m_gpsaDisplay.GridBorderStyle = (Xsa.Presentation.DrawEngineBase.BorderType)Agilent.SA.Graph.DrawEngine.BorderType.None;
            this.m_gpsaDisplay.GridColor = System.Drawing.Color.Gray;
            this.m_gpsaDisplay.GridLineWidth = 1F;
            this.m_gpsaDisplay.GridText = new string[] {
        ""};
            this.m_gpsaDisplay.GridXTicks = ((short)(10));
            this.m_gpsaDisplay.GridYLineType = (Xsa.Presentation.DrawEngineBase.GridDrawType)Agilent.SA.Graph.DrawEngine.GridDrawType.Solid;
            this.m_gpsaDisplay.GridYTicks = ((short)(10));
            this.m_gpsaDisplay.IsChanged = false;
            this.m_gpsaDisplay.IsRefreshOnChanged = false;
            this.m_gpsaDisplay.Location = new System.Drawing.Point(0, 0);
            this.m_gpsaDisplay.MkrColor = System.Drawing.Color.Red;
            this.m_gpsaDisplay.MkrIsOnDataPoint = true;
            this.m_gpsaDisplay.MkrShape = (Xsa.Presentation.DrawEngineBase.MkrShapeType)Agilent.SA.Graph.DrawEngine.MkrShapeType.None;
            this.m_gpsaDisplay.MkrsIsAnnotVisible = true;
            this.m_gpsaDisplay.MkrsIsCustom = true;
            this.m_gpsaDisplay.MkrsIsKeyEnable = true;
            this.m_gpsaDisplay.MkrsIsMouseEnable = true;
            this.m_gpsaDisplay.MkrsLineWidth = 0F;
            this.m_gpsaDisplay.MkrVisible = false;
            this.m_gpsaDisplay.Name = "m_gpsaDisplay";
            this.m_gpsaDisplay.NumHDisplayLines = 2;
            this.m_gpsaDisplay.NumPoints = 0;
            this.m_gpsaDisplay.Rbw = 0;
            this.m_gpsaDisplay.SclXCoordinate = (Xsa.Presentation.DrawEngineBase.XCoordType)Agilent.SA.Graph.DrawEngine.XCoordType.Linear;
            this.m_gpsaDisplay.SclXDataMax = 10000000;
            this.m_gpsaDisplay.SclXDataMin = 1000000;
            this.m_gpsaDisplay.SclXStyle = (Xsa.Presentation.DrawEngineBase.XAxisType)Agilent.SA.Graph.DrawEngine.XAxisType.InBottom;
            this.m_gpsaDisplay.SclYCoordinate = (Xsa.Presentation.DrawEngineBase.YCoordType)Agilent.SA.Graph.DrawEngine.YCoordType.Linear;
            this.m_gpsaDisplay.SclYMax = 0;
            this.m_gpsaDisplay.SclYMin = -120;
            this.m_gpsaDisplay.SclYStyle = (Xsa.Presentation.DrawEngineBase.YAxisType)Agilent.SA.Graph.DrawEngine.YAxisType.InLeft;
            this.m_gpsaDisplay.SelectedMarker = 1;
            this.m_gpsaDisplay.SelectedTrace = 1;
            this.m_gpsaDisplay.Size = new System.Drawing.Size(504, 456);
            this.m_gpsaDisplay.StartFreq = 0;
            this.m_gpsaDisplay.StopFreq = 0;
            this.m_gpsaDisplay.SweepTime = 0;
            this.m_gpsaDisplay.TabIndex = 0;
            this.m_gpsaDisplay.Title = "Spectral Display";
            this.m_gpsaDisplay.Vbw = 0;
            this.m_gpsaDisplay.XScale = ScaleType.Log;
            // 
            // m_displayOneTrace
            // 
            this.m_displayOneTrace.AllowDrop = true;
            this.m_displayOneTrace.AnnIsLinesTopAuto = true;
            this.m_displayOneTrace.AnnotationOn = true;
            this.m_displayOneTrace.AnnXColor = System.Drawing.Color.White;
            this.m_displayOneTrace.AnnXNumberType = (Xsa.Presentation.DrawEngineBase.NumberType)Agilent.SA.Graph.DrawEngine.NumberType.DB;
            this.m_displayOneTrace.AnnXTitle = "";
            this.m_displayOneTrace.AnnXVisible = false;
            this.m_displayOneTrace.AnnXYIsForeColor = true;
            this.m_displayOneTrace.AnnYColor = System.Drawing.Color.White;
            this.m_displayOneTrace.AnnYNumberType = (Xsa.Presentation.DrawEngineBase.NumberType)Agilent.SA.Graph.DrawEngine.NumberType.DB;
            this.m_displayOneTrace.AnnYTitle = "";
            this.m_displayOneTrace.AnnYVisible = false;
            this.m_displayOneTrace.Attenuation = 0;
            this.m_displayOneTrace.BackColor = System.Drawing.Color.Black;
            this.m_displayOneTrace.BorderStyle = (Xsa.Presentation.DrawEngineBase.BorderType)Agilent.SA.Graph.DrawEngine.BorderType.None;
            this.m_displayOneTrace.DataAsStrings = new string[] {
        ""};
            this.m_displayOneTrace.DataXUnit = "";
            this.m_displayOneTrace.DataYUnit = "";
            this.m_displayOneTrace.DebugMask = 0;
            this.m_displayOneTrace.DebugName = "";
            this.m_displayOneTrace.DrawBarType = (Xsa.Presentation.DrawEngineBase.BarDrawType)Agilent.SA.Graph.DrawEngine.BarDrawType.None;
            this.m_displayOneTrace.DrawColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.m_displayOneTrace.DrawGraphType = (Xsa.Presentation.DrawEngineBase.GraphDrawType)Agilent.SA.Graph.DrawEngine.GraphDrawType.Line;
            this.m_displayOneTrace.DrawLimit = (Xsa.Presentation.DrawEngineBase.DrawLimitType)Agilent.SA.Graph.DrawEngine.DrawLimitType.None;
            this.m_displayOneTrace.DrawLineWidth = 0F;
            this.m_displayOneTrace.DrawPointType = (Xsa.Presentation.DrawEngineBase.PointDrawType)Agilent.SA.Graph.DrawEngine.PointDrawType.None;
            this.m_displayOneTrace.DrawShapeSize = 180;
            this.m_displayOneTrace.DrawShapeType = (Xsa.Presentation.DrawEngineBase.ShapeDrawType)Agilent.SA.Graph.DrawEngine.ShapeDrawType.None;
            this.m_displayOneTrace.DrawSymColor = System.Drawing.Color.Lime;
            this.m_displayOneTrace.DrawSymPilotShape = (Xsa.Presentation.DrawEngineBase.StateType)Agilent.SA.Graph.DrawEngine.StateType.None;
            this.m_displayOneTrace.DrawSymPilotSize = 15F;
            this.m_displayOneTrace.DrawSymStateShape = (Xsa.Presentation.DrawEngineBase.StateType)Agilent.SA.Graph.DrawEngine.StateType.None;
            this.m_displayOneTrace.DrawSymStateSize = 15F;
            this.m_displayOneTrace.DrawSymType = (Xsa.Presentation.DrawEngineBase.SymbolDrawType)Agilent.SA.Graph.DrawEngine.SymbolDrawType.None;
            this.m_displayOneTrace.GraticuleOn = true;
            this.m_displayOneTrace.GridBackColor = System.Drawing.Color.Black;
            this.m_displayOneTrace.GridBorderColor = System.Drawing.Color.Gray;
            this.m_displayOneTrace.GridBorderLineWidth = 2F;
            this.m_displayOneTrace.GridBorderStyle = (Xsa.Presentation.DrawEngineBase.BorderType)Agilent.SA.Graph.DrawEngine.BorderType.None;
            this.m_displayOneTrace.GridColor = System.Drawing.Color.Gray;
            this.m_displayOneTrace.GridLineWidth = 1F;
            this.m_displayOneTrace.GridText = new string[] {
        ""};
            this.m_displayOneTrace.GridVisible = true;
            this.m_displayOneTrace.GridXLineType = (Xsa.Presentation.DrawEngineBase.GridDrawType)Agilent.SA.Graph.DrawEngine.GridDrawType.Solid;
            this.m_displayOneTrace.GridXMaxDecades = 10F;
            this.m_displayOneTrace.GridXTicks = ((short)(10));
            this.m_displayOneTrace.GridYLineType = (Xsa.Presentation.DrawEngineBase.GridDrawType)Agilent.SA.Graph.DrawEngine.GridDrawType.Solid;
            this.m_displayOneTrace.GridYTicks = ((short)(10));
            this.m_displayOneTrace.IsChanged = false;
            this.m_displayOneTrace.IsRefreshOnChanged = true;
            this.m_displayOneTrace.Location = new System.Drawing.Point(104, 336);
            this.m_displayOneTrace.MkrColor = System.Drawing.Color.Red;
            this.m_displayOneTrace.MkrIsOnDataPoint = true;
            this.m_displayOneTrace.MkrShape = (Xsa.Presentation.DrawEngineBase.MkrShapeType)Agilent.SA.Graph.DrawEngine.MkrShapeType.None;
            this.m_displayOneTrace.MkrsIsAnnotVisible = true;
            this.m_displayOneTrace.MkrsIsCustom = true;
            this.m_displayOneTrace.MkrsIsKeyEnable = true;
            this.m_displayOneTrace.MkrsIsMouseEnable = true;
            this.m_displayOneTrace.MkrsLineWidth = 0F;
            this.m_displayOneTrace.MkrVisible = false;
            this.m_displayOneTrace.Name = "m_displayOneTrace";
            this.m_displayOneTrace.NumHDisplayLines = 2;
            this.m_displayOneTrace.NumOfMarkers = 0;
            this.m_displayOneTrace.NumOfTraces = 1;
            this.m_displayOneTrace.NumPoints = 0;
            this.m_displayOneTrace.Rbw = 0;
            this.m_displayOneTrace.SclXCoordinate = (Xsa.Presentation.DrawEngineBase.XCoordType)Agilent.SA.Graph.DrawEngine.XCoordType.Linear;
            this.m_displayOneTrace.SclXDataMax = 10000000;
            this.m_displayOneTrace.SclXDataMin = 1000000;
            this.m_displayOneTrace.SclXStyle = (Xsa.Presentation.DrawEngineBase.XAxisType)Agilent.SA.Graph.DrawEngine.XAxisType.InBottom;
            this.m_displayOneTrace.SclYCoordinate = (Xsa.Presentation.DrawEngineBase.YCoordType)Agilent.SA.Graph.DrawEngine.YCoordType.Linear;
            this.m_displayOneTrace.SclYMax = 0;
            this.m_displayOneTrace.SclYMin = -120;
            this.m_displayOneTrace.SclYStyle = (Xsa.Presentation.DrawEngineBase.YAxisType)Agilent.SA.Graph.DrawEngine.YAxisType.InLeft;
            this.m_displayOneTrace.SelectedMarker = 1;
            this.m_displayOneTrace.SelectedTrace = 1;
            this.m_displayOneTrace.Size = new System.Drawing.Size(75, 23);
            this.m_displayOneTrace.StartFreq = 0;
            this.m_displayOneTrace.StopFreq = 0;
            this.m_displayOneTrace.SweepTime = 0;
            this.m_displayOneTrace.TabIndex = 1;
            this.m_displayOneTrace.Title = "One Trace Display";
            this.m_displayOneTrace.Vbw = 0;
            this.m_displayOneTrace.Visible = false;
            this.m_displayOneTrace.XScale = ScaleType.Log;
            // 
            // m_freqCountResult
            // 
            this.m_freqCountResult.BackColor = SystemColors.WindowText;
            this.m_freqCountResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.m_freqCountResult.ForeColor = SystemColors.HighlightText;
            this.m_freqCountResult.Location = new System.Drawing.Point(0, 0);
            this.m_freqCountResult.Name = "m_freqCountResult";
            this.m_freqCountResult.Size = new System.Drawing.Size(448, 23);
            this.m_freqCountResult.TabIndex = 3;
            this.m_freqCountResult.Text = "Counter:";
            this.m_freqCountResult.Visible = false;

            // 
            // GPSADisplayControl
            // 
            this.Controls.Add(m_freqCountResult);
            this.Controls.Add(this.m_displayOneTrace);
            this.Controls.Add(this.m_gpsaDisplay);
            this.Name = "GPSADisplayControl";
            this.Size = new System.Drawing.Size(504, 456);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// OnResize
        /// We want to trap the resize at this object level and decide what to place here.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // The layout is rebuilt from the new size on every resize, using the current mode.
            if (this.SplitScreen == true)
            {
                this.SetSplitScreenSize();
            }
            else
            {
                this.SetSingleScreenSize();
                // While hidden in single mode, the one-trace graph is parked half the control's
                // height below the main graph's top edge.
                m_displayOneTrace.Location = new Point(m_gpsaDisplay.Location.X, m_gpsaDisplay.Location.Y + this.Height/2);
            }
        }

        /// <summary>
        /// Set up all of the GPSA and OneTrace displays to be single screen size 
        /// </summary>
        private void SetSingleScreenSize()
        {
            // The graph is placed by hand here, so no docking may undo its size.
            m_gpsaDisplay.Dock = DockStyle.None;
            int graheight;
            // With the counter on, the strip's height is taken off the graph height. For example,
            // a 456-pixel control with a 23-pixel strip leaves a 433-pixel graph starting at y =
            // 23.
            if (this.FreqCountOn)
            {
                graheight = this.Height - m_freqCountResult.Height;
                m_freqCountResult.Width = this.Width;
                m_gpsaDisplay.Location = new Point(0, m_freqCountResult.Height);
            }
            else
            {
                graheight = this.Height;
                m_gpsaDisplay.Location = new Point(0, 0);
            }
            // The size is set by hand because docking was turned off above.
            m_gpsaDisplay.Height = graheight;
            m_gpsaDisplay.Width = this.Width;
        }

        /// <summary>
        /// Set up displays for its split screen size
        ///  The gpsa upper half and the one trace lower half.
        /// </summary>
        private void SetSplitScreenSize()
        {
            // The graph is placed by hand here, so no docking may undo its size.
            m_gpsaDisplay.Dock = DockStyle.None;
            int graheight;
            // This uses the same counter-strip offset as single mode, so both modes agree on where
            // the graph area begins.
            if (this.FreqCountOn)
            {
                graheight = this.Height - m_freqCountResult.Height;
                m_freqCountResult.Width = this.Width;
                m_gpsaDisplay.Location = new Point(0, m_freqCountResult.Height);
            }
            else
            {
                graheight = this.Height;
                m_gpsaDisplay.Location = new Point(0, 0);
            }


            m_gpsaDisplay.Width = this.Width;
            m_displayOneTrace.Width = this.Width;

            // The halves use integer division. For example, 433 / 2 = 216 for each graph, and the
            // one-trace graph starts at 23 + 216 = 239, which leaves one pixel row unused at the
            // bottom when the height is odd.
            m_gpsaDisplay.Height = graheight/2;
            m_displayOneTrace.Height = graheight/2;
            m_displayOneTrace.Location = new Point(m_gpsaDisplay.Location.X, m_gpsaDisplay.Location.Y + graheight/2);

        }
    }
}
