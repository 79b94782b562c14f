/*
 * Sets up one graph display for a swept measurement and keeps a fixed set of display adapters
 * bound to it and to the measurement's data dictionary. The constructor applies default appearance
 * settings to the display, marks it for trace zoom when the view needs it, creates the adapters
 * and then prepares the spectrogram colour map, in that order. Event wiring is switched as one
 * unit under DataObject.SyncRoot, and m_eventConnectionFlag makes repeated connect or disconnect
 * calls do nothing. The zone-span methods move the display between the graph adapter's zone-span
 * events and the regular adapter events. Drawing itself is passed on to the draw-results adapter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using Xsa.Presentation.DrawEngineBase;
using Xsa.Presentation.BaseColor;
using Agilent.SA.ApplicationState;
using Agilent.SA.Measurements;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Agilent.SA.Utils;
using Agilent.SA.Types;
using Agilent.SA.Graph;


namespace Agilent.SA.GPSA
{
	[DesignerCategory("")]
	public class SweptMeasResultData
	{
		#region dataBrowser DisplayInitValues

        /// <summary>
        /// The measurement's data dictionary, or null when the constructor gets a null measurement;
        /// every adapter except the draw-results one is built with this same dictionary.
        /// </summary>
        protected IDataDictionary m_data;
        /// <summary>
        /// The control that all adapters are built against; Initialize writes to it straight away,
        /// so a display must be supplied to the constructor.
        /// </summary>
        protected GPSADisplay     m_gpsaDisplay;

		#endregion dataBrowser DisplayInitValues

        #region  members

        /// <summary>
        /// Passed to InitializeDisplayAdapters cast to GPSAMeasurement, so a measurement of any
        /// other type reaches the adapters as null.
        /// </summary>
        private IMeasurement  m_theMeas;
        /// <summary>
        /// Each adapter field is filled only while it is still null, so a derived class that
        /// assigns one before InitializeDisplayAdapters runs keeps its own instance.
        /// </summary>
        protected SweptGateDisplayAdapter m_sweptDisplayAdapter;
        protected BandwidthDisplayAdapter m_bwDisplayAdapter;
        private   PeakDisplayAdapter      m_peakDisplayAdapter;
        private   MarkerDisplayAdapter    m_markerDisplayAdapter;
        private   MarkerYDisplayAdapter   m_markerYDisplayAdapter;
        protected AnnotYDisplayAdapter    m_annotYDisplayAdapter;
        protected DrawResultsDisplayAdapter m_DrawResultsDispAdapter;
        private GraphDisplayAdapter m_graphDisplayAdapter;
        private MaMDisplayAdapter   m_mamDisplayAdapter;

        /// <summary>
        /// The view type given at construction; the same value is handed to every adapter
        /// constructor that takes one.
        /// </summary>
        private GpsaViewType m_adapterType;

       #endregion  members
        #region property

       /// <summary>
       /// Replacing the display here does not pass the new instance to adapters that were already
       /// created with the old one.
       /// </summary>
       public GPSADisplay GpsaDisplayRef
        {
            get { return m_gpsaDisplay; }
            set { m_gpsaDisplay = value; }
        }
       /// <summary>
       /// Exposes the same display instance through the synchronized display interface that
       /// GPSADisplay implements.
       /// </summary>
       public ISynchronizedSADisplay SynchSADisplayRef
       {
           get { return m_gpsaDisplay; }
       }

	   /// <summary>
	   /// True while the adapter events are connected; InitializeEvents and UnInitializeEvents
	   /// check it so a second call in a row does nothing. Setting it through the property changes
	   /// no subscriptions, so it can then disagree with the real wiring and make the next call
	   /// skip or repeat work.
	   /// </summary>
	   private bool m_eventConnectionFlag = false;
       public bool EventConnectionFlag
       {
           get { return m_eventConnectionFlag; }
           set { m_eventConnectionFlag = value; }
       }

	    #endregion
	    
        #region constructor
        
        /// <summary>
        /// All setup is done in Initialize, so a derived class's fields are not yet set when the
        /// virtual InitializeDisplayAdapters runs from here.
        /// </summary>
        public SweptMeasResultData(IMeasurement theMeas, GpsaViewType viewType, GPSADisplay display)  
        {
            Initialize(theMeas,viewType,display);
		}

        #endregion constructor

        #region member Methods
        // InitializeDisplayAdapters initializes all the display adpaters
        // in the measResultData class  They all handle domain change
        // event for swept gatedLO case
        private void Initialize(IMeasurement theMeas, GpsaViewType viewType, GPSADisplay display)
        {
            m_theMeas = theMeas;
            // A null measurement leaves the dictionary null instead of throwing here.
            m_data = theMeas == null ? null : theMeas.DataDictionary;
            m_gpsaDisplay = display;
            m_adapterType = viewType;
            
            // Defaults are applied before the adapters exist, so any display setting an adapter
            // makes while it is being constructed is not overwritten by these defaults.
            InitializeData();
            // The flag is only ever set here, never cleared, so a display that was already marked
            // keeps its trace zoom setting.
            if (ViewUtil.IsTraceZoomOn(m_data, viewType))
            m_gpsaDisplay.ForTraceZoom = true;

            // The as cast yields null for any measurement that is not a GPSAMeasurement.
            InitializeDisplayAdapters(this.m_theMeas as GPSAMeasurement,viewType);

            // Init CMap

            m_gpsaDisplay.CMap.SetUserColors(new System.Drawing.Color[ 128 * 128]);
            // The colour map first gets an array of 128 * 128 = 16384 colours, all of them default
            // Color values, and is then switched to use the user phosphor colours.
            m_gpsaDisplay.CMap.ColorType = MapColorType.UserPhosphor;                  // user spectrogram phosphor
        }

	    	    
        /// <summary>
        /// Virtual so derived classes can build more or different adapters; adapters that already
        /// exist are reused instead of being replaced.
        /// </summary>
        protected virtual void  InitializeDisplayAdapters(GPSAMeasurement gpsaMeas, GpsaViewType viewType)
        {
            if ( m_sweptDisplayAdapter == null )
            {
                m_sweptDisplayAdapter = new SweptGateDisplayAdapter(m_gpsaDisplay,m_data,viewType);
                // The comparison is exact and case-sensitive, so labels are drawn on the vertical
                // lines for every measurement name except that one string.
                if (gpsaMeas.CurrentMeasurementName != "SCPI Language Compatibility") { m_sweptDisplayAdapter.VertDispLineLabelsOnLine = true; }
            }

            if(m_peakDisplayAdapter == null)
            {
                m_peakDisplayAdapter = new PeakDisplayAdapter(m_gpsaDisplay, m_data);
            }
            if (m_bwDisplayAdapter == null)
            {
                m_bwDisplayAdapter = new BandwidthDisplayAdapter(m_gpsaDisplay, m_data);
            }

            if (m_markerDisplayAdapter == null)
            {
                m_markerDisplayAdapter = new MarkerDisplayAdapter(m_gpsaDisplay, m_data);
            }

            if (m_markerYDisplayAdapter == null )
            {
                m_markerYDisplayAdapter = new MarkerYDisplayAdapter(m_gpsaDisplay, m_data );
            }

            if (m_annotYDisplayAdapter == null)
            {
                m_annotYDisplayAdapter = new AnnotYDisplayAdapter(m_gpsaDisplay, m_data);
            }

            if (m_DrawResultsDispAdapter == null)
            {
                // Unlike the other adapters it gets the measurement and view type instead of the
                // data dictionary, and it is the adapter DrawResults, ZoneSpanForceUpdate and
                // ReleaseResources pass their calls to.
                m_DrawResultsDispAdapter = new DrawResultsDisplayAdapter(gpsaMeas, m_gpsaDisplay, viewType);
            }
 
            if (m_graphDisplayAdapter == null)
            {
                m_graphDisplayAdapter = new GraphDisplayAdapter(m_gpsaDisplay,m_data, viewType);
            }

            if (m_mamDisplayAdapter == null)
                m_mamDisplayAdapter = new MaMDisplayAdapter(m_gpsaDisplay, m_data, viewType);
        }

        // DrawResults does the draw to screen, but does not do the drawing from
        // the data dictionary. for the base class, the one curve associated with
        // the particular measurement is given as the curve array in the call to 
        // Draw. the measurement PresentationData class drives the DrawResults
        // for multiple traces/curves.  Caller should lock DataObject.SyncRoot 
        // prior to calling DrawResults()

        public virtual void DrawResults()
        {
             // Draws through the draw-results adapter only; no other adapter is called here.
             m_DrawResultsDispAdapter.DrawResults();
        }

        //NOTE: the client can call InitializeEvents/UnInitializeEvents instead
        // of checking the m_viewAllowed flag at the beginning of an UpdataMyData
        // function.   
        public void  InitializeEvents()
        {
            // For LTEServiceProvider.Instance.MapUi
            // We have to make GetData and response in a certain time, so we should avoid too many using of lock
            if (!m_eventConnectionFlag)
            {
                m_eventConnectionFlag = true;
                // All nine adapters connect while the lock is held, so other code that also locks
                // DataObject.SyncRoot cannot run while only some of them are connected.
                lock (DataObject.SyncRoot)
                {
                    m_sweptDisplayAdapter.ConnectEvents();
                    m_annotYDisplayAdapter.ConnectEvents();
                    m_bwDisplayAdapter.ConnectEvents();
                    m_markerDisplayAdapter.ConnectEvents();
                    m_markerYDisplayAdapter.ConnectEvents();
                    m_peakDisplayAdapter.ConnectEvents();
                    m_DrawResultsDispAdapter.ConnectEvents();
                    m_graphDisplayAdapter.ConnectEvents();
                    m_mamDisplayAdapter.ConnectEvents();
                }
            }
        }

        public void UnInitializeEvents()
        {
            if (m_eventConnectionFlag)
            {
                m_eventConnectionFlag = false;
                // Mirrors InitializeEvents and disconnects the same nine adapters under the same
                // lock, so other code that locks DataObject.SyncRoot never sees only part of them
                // detached.
                lock (DataObject.SyncRoot)
                {
                    m_sweptDisplayAdapter.DisconnectEvents();
                    m_annotYDisplayAdapter.DisconnectEvents();
                    m_bwDisplayAdapter.DisconnectEvents();
                    m_markerDisplayAdapter.DisconnectEvents();
                    m_markerYDisplayAdapter.DisconnectEvents();
                    m_peakDisplayAdapter.DisconnectEvents();
                    m_DrawResultsDispAdapter.DisconnectEvents();
                    m_graphDisplayAdapter.DisconnectEvents();
                    m_mamDisplayAdapter.DisconnectEvents();
                }
            }
        }

        /// <summary>
        /// Detaches the graph's zone-span events, connects the regular adapter events and then
        /// reloads the zone-span data items, in that order. InitializeEvents takes the same lock
        /// again, and because a C# lock can be re-entered by the thread that holds it, this nested
        /// call does not block.
        /// </summary>
        public void ZoneSpanConnectEvents()
        {
            lock (DataObject.SyncRoot)
            {
                m_graphDisplayAdapter.DisconnectZoneSpanEvents();
                //
                // initial data comes from DrawResultsDisplayAdapter class
                // so need to register events if not registered yet
                //
                InitializeEvents(); // check flag for only one call

                //now initialize zone span specific data items
                m_graphDisplayAdapter.ZoneSpanInitialize();
            }
        }

        /// <summary>
        /// The draw-results adapter is detached explicitly before UnInitializeEvents, because that
        /// call does nothing when the flag is already false. After that the graph adapter takes the
        /// zone-span events and reloads its zone-span data.
        /// </summary>
        public void ZoneSpanDisconnectEvents()
        {
            lock (DataObject.SyncRoot)
            {
                // resets the DrawResultsDisplayAdpater to not be registered
                // to range/cal distance events (not applicable on Zone Span screen)
                m_DrawResultsDispAdapter.DisconnectEvents(); 

                //side effect if we change screens: reset event flags etc
                UnInitializeEvents(); 

                m_graphDisplayAdapter.ConnectZoneSpanEvents();
                m_graphDisplayAdapter.ZoneSpanInitialize();
            }
        }

        /// <summary>
        /// Only the regular adapter events are dropped; the graph adapter's zone-span subscriptions
        /// stay as they were.
        /// </summary>
        public void ZoneSpanDisconnectAllEvents()
        {
            lock (DataObject.SyncRoot)
            {
                //side effect if we change screens: reset event flags etc
                UnInitializeEvents(); 
            }
        }

        /// <summary>
        /// Takes no lock of its own, unlike the other zone-span methods.
        /// </summary>
        public void  ZoneSpanForceUpdate()
        {
            m_DrawResultsDispAdapter.ForceUpdate();
        }

        /// <summary>
        /// Only the draw-results adapter releases anything here; event subscriptions are left
        /// unchanged.
        /// </summary>
        public void ReleaseResources()
        {
             m_DrawResultsDispAdapter.ReleaseResources();
        }


        #endregion member Methods

        #region properties
        public GPSADisplay Display
        {
            get { return m_gpsaDisplay; }
        }

        /// <summary>
        /// Reads and writes the display's own list directly, so the list the caller gets back is
        /// the one the display holds.
        /// </summary>
        public List<int> TraceList
        {
            get
            {
                return m_gpsaDisplay.TraceList;
            }
            set
            {
                m_gpsaDisplay.TraceList = value;
            }
        }
        public string Title
        {
        	get { return m_gpsaDisplay.Title; }
        	set { m_gpsaDisplay.Title = value; }
        }
        public bool TitleVisible
        {
        	get { return m_gpsaDisplay.TitleVisible; }
        	set { m_gpsaDisplay.TitleVisible = value; }
        }

        public DrawResultsDisplayAdapter ResultsAdapter
        {
            get { return m_DrawResultsDispAdapter; }
        }
        #endregion properties

        #region private functions
        /// <summary>
        /// Applies a fixed starting appearance to the display: colours, grid, markers, axis ranges,
        /// fonts and size. Several of these values are placeholders that the adapters or later data
        /// are expected to replace.
        /// </summary>
        protected void InitializeData()
        {
            m_gpsaDisplay.AllowDrop = true;
            m_gpsaDisplay.AnnIsLinesTopAuto = true;
            m_gpsaDisplay.AnnotationOn = true;
            // Each System.Drawing.Color is cast to the Color type that the display properties
            // take.
            m_gpsaDisplay.AnnXColor = (Color)System.Drawing.Color.White;
            m_gpsaDisplay.AnnXNumberType = Xsa.Presentation.DrawEngineBase.NumberType.Default;
            m_gpsaDisplay.AnnXTitle = "";
            m_gpsaDisplay.AnnXVisible = false;
            m_gpsaDisplay.AnnXYIsForeColor = true;
            m_gpsaDisplay.AnnYColor = (Color)System.Drawing.Color.White;
            m_gpsaDisplay.AnnYNumberType = Xsa.Presentation.DrawEngineBase.NumberType.Default;
            m_gpsaDisplay.AnnYTitle = "";
            m_gpsaDisplay.AnnYVisible = false;
            m_gpsaDisplay.Attenuation = 0;
            m_gpsaDisplay.BackColor = (Color)System.Drawing.Color.Black;
            m_gpsaDisplay.BorderStyle = Xsa.Presentation.DrawEngineBase.BorderType.FullBorder;
            m_gpsaDisplay.DataAsStrings = new string[] {
        ""};
            // DataCount starts at 6 even though DataAsStrings just above holds a single empty
            // entry.
            m_gpsaDisplay.DataCount = 6;
            m_gpsaDisplay.DataXUnit = "";
            m_gpsaDisplay.DataYUnit = "";
            m_gpsaDisplay.DebugMask = 0;
            m_gpsaDisplay.DebugName = "";
            // With Dock set to Fill the control fills its parent, so the Size set further down
            // only matters until the control is docked in one.
            m_gpsaDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            m_gpsaDisplay.DrawAltColor = (Color)System.Drawing.Color.Yellow;
            m_gpsaDisplay.DrawBarType = Xsa.Presentation.DrawEngineBase.BarDrawType.DotBars;
            m_gpsaDisplay.DrawColor = (Color)System.Drawing.Color.FromArgb(255, 255, 0);
            m_gpsaDisplay.DrawGraphType = Xsa.Presentation.DrawEngineBase.GraphDrawType.MinMax2Graph;
            m_gpsaDisplay.DrawLimit = Xsa.Presentation.DrawEngineBase.DrawLimitType.LineLimit;
            m_gpsaDisplay.DrawLineWidth = 0;
            m_gpsaDisplay.DrawPointType = Xsa.Presentation.DrawEngineBase.PointDrawType.Dots;
            m_gpsaDisplay.DrawShapeSize = 180;
            m_gpsaDisplay.DrawShapeType = Xsa.Presentation.DrawEngineBase.ShapeDrawType.OpenBox;
            m_gpsaDisplay.DrawSymColor = (Color)System.Drawing.Color.Lime;
            m_gpsaDisplay.DrawSymPilotShape = Xsa.Presentation.DrawEngineBase.StateType.NoDraw;
            m_gpsaDisplay.DrawSymPilotSize = 15F;
            m_gpsaDisplay.DrawSymStateShape = Xsa.Presentation.DrawEngineBase.StateType.NoDraw;
            m_gpsaDisplay.DrawSymStateSize = 15F;
            m_gpsaDisplay.DrawSymType = Xsa.Presentation.DrawEngineBase.SymbolDrawType.NoDraw;
            m_gpsaDisplay.GraticuleOn = true;
            m_gpsaDisplay.GridBackColor = (Color)System.Drawing.Color.Black;
            m_gpsaDisplay.GridBorderColor = (Color)System.Drawing.Color.Gray;
            m_gpsaDisplay.GridBorderLineWidth = 2;
            m_gpsaDisplay.GridBorderStyle = Xsa.Presentation.DrawEngineBase.BorderType.FullBorder;
            m_gpsaDisplay.GridColor = (Color)System.Drawing.Color.Gray;
            m_gpsaDisplay.GridLineWidth = 1;
            m_gpsaDisplay.GridText = new string[] {
        ""};
            m_gpsaDisplay.GridVisible = true;
            m_gpsaDisplay.GridXLineType = Xsa.Presentation.DrawEngineBase.GridDrawType.Dots;
            m_gpsaDisplay.GridXMaxDecades = 10;
            // The tick-count properties are short, so the literal values need an explicit cast.
            m_gpsaDisplay.GridXTicks = ((short)(10));
            m_gpsaDisplay.GridYLineType = Xsa.Presentation.DrawEngineBase.GridDrawType.Dots;
            m_gpsaDisplay.GridYTicks = ((short)(10));
            m_gpsaDisplay.IsChanged = true;
            m_gpsaDisplay.IsCustomerMarker = false;
            m_gpsaDisplay.IsRefreshOnChanged = false;
            m_gpsaDisplay.Location = new System.Drawing.Point(0, 0);
            m_gpsaDisplay.MkrColor = (Color)System.Drawing.Color.Red;
            m_gpsaDisplay.MkrIsOnDataPoint = true;
            m_gpsaDisplay.MkrsCount = 0;
            m_gpsaDisplay.MkrShape = Xsa.Presentation.DrawEngineBase.MkrShapeType.X;
            m_gpsaDisplay.MkrsIsAnnotVisible = true;
            m_gpsaDisplay.MkrsIsCustom = true;
            m_gpsaDisplay.MkrsIsKeyEnable = true;
            m_gpsaDisplay.MkrsIsMouseEnable = true;
            m_gpsaDisplay.MkrsLineWidth = 0;
            m_gpsaDisplay.MkrVisible = false;
            m_gpsaDisplay.Name = "m_gpsaDisplay";
            m_gpsaDisplay.NumHDisplayLines = 2;
            m_gpsaDisplay.NumPoints = 0;
            m_gpsaDisplay.Rbw = 0;
            m_gpsaDisplay.SclXCoordinate = Xsa.Presentation.DrawEngineBase.XCoordType.Auto;
            // The initial X range runs from 1,000,000 to 10,000,000, and the Y range set below
            // runs from -120 up to 0.
            m_gpsaDisplay.SclXDataMax = 10000000;
            m_gpsaDisplay.SclXDataMin = 1000000;
            m_gpsaDisplay.SclXStyle = Xsa.Presentation.DrawEngineBase.XAxisType.Linear;
            m_gpsaDisplay.SclYCoordinate = Xsa.Presentation.DrawEngineBase.YCoordType.Auto;
            m_gpsaDisplay.SclYMax = 0;
            m_gpsaDisplay.SclYMin = -120;
            m_gpsaDisplay.SclYStyle = Xsa.Presentation.DrawEngineBase.YAxisType.Linear;
            m_gpsaDisplay.SelectedMarker = 1;
            m_gpsaDisplay.SelectedTrace = 1;
            m_gpsaDisplay.Size = new System.Drawing.Size(840, 544);
            m_gpsaDisplay.StartFreq = 0;
            m_gpsaDisplay.StopFreq = 0;
            m_gpsaDisplay.SweepTime = 0;
            m_gpsaDisplay.TabIndex = 0;
            m_gpsaDisplay.Text = "";
            m_gpsaDisplay.Title = "";
            // Each call builds new 14-point bold Arial Font objects for the title and the value
            // text.
            m_gpsaDisplay.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            m_gpsaDisplay.ValueFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            m_gpsaDisplay.Vbw = 0;
            m_gpsaDisplay.XScale = Agilent.SA.Graph.ScaleType.Log;
            m_gpsaDisplay.YScale = Agilent.SA.Graph.ScaleType.Linear;
            m_gpsaDisplay.DirtyMarker.TextColor = System.Drawing.Color.Yellow;  // special case for DirtyMarker object embedded in GPSADisplay
        }
        #endregion
    }
}
