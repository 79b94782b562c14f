/*
 * Keeps a GPSADisplay in step with a dictionary of measurement parameters. Each parameter is
 * fetched once by its string key, and a change to it runs a handler that updates annotation text,
 * traces, marker lines, display lines or the spectral mask. Handlers are registered with an
 * EventConnectionManager during construction but only take effect once ConnectEvents runs, and
 * most of them wrap their work in a delegate passed to SafeExecute, so values are read when that
 * delegate runs. Frequency and sweep-time text is not rebuilt in every handler: handlers set
 * UpdateTasks flags or m_xAnnotChanged, and the Repainted handler does the formatting and clears
 * the flags. The first repaint after ConnectEvents calls SyncInitialState, which invokes the
 * handlers once to copy the current state onto the display. The GpsaViewType given at construction
 * selects parameter keys, axis titles and range formulas, with TraceZoom deriving its range from
 * zoom center and span instead of start and stop.
 */
using System;
using System.Windows.Forms;
using Keysight.Ccl.Api.UI;
using Keysight.NativeMemory.Arrays;
using Keysight.SA.Data;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.SweptSA;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using System.Collections.Generic;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.Application.ResourceCatalog;
using System.Text;
using Xsa.Presentation.DrawEngineBase;
using ScaleType = Agilent.SA.Graph.ScaleType;

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// Base class to adapt display to XSA parameters
    /// </summary>
    public class SweptDisplayAdapter
    {
        ///<summary> Session parameter object for the measurement or secondary data store</summary>
		protected IDataDictionary m_state;

        ///<summary>Current GPSADisplay instance</summary>
        protected GPSADisplay m_display;

        ///<summary>Event connection manager</summary>
        protected EventConnectionManager m_eventConnectionManager;

        /// <summary>
        /// Prefix put in front of the span value in X2 in center/span mode, and the next field in
        /// front of the stop value in start/stop mode. InitializeFormatStrings swaps both for zoom
        /// variants when the adapter is a TraceZoom view, so FormatFreqAnnot produces X2 text that
        /// starts with "Span " or "Zoom Span ", and "Stop " or "Zoom Stop ".
        /// </summary>
        private string m_span = "Span ";
        private string m_stop = "Stop ";

        // IParameters XSA 
        private IFrequencyParameter m_startFreq;
        private IFrequencyParameter m_stopFreq;

        // IParameters Display
        private IFrequencyParameter m_startFreqAnnot;
        /// <summary>
        /// These annotation-only parameters are created locally in InitializeFormatStrings and are
        /// not fetched from the state. FormatStartFreq and FormatStopFreq fill their values from
        /// start/stop or zoom parameters, and FormatFreqAnnot turns them into the X1 and X2 text
        /// through their FormatString.
        /// </summary>
        private IFrequencyParameter m_stopFreqAnnot;
        private IFrequencyParameter m_centerFreqAnnot;
        private IFrequencyParameter m_spanAnnot;

        private ITimeParameter m_sweepTimeAnnot;

        ///IParameters GPSA
        private IFrequencyParameter m_freqOffset;
        private IEnumParameter m_xScaleType;

        private IRelativeAmplitudeParameter m_totalAtten;
        private IRelativeAmplitudeParameter m_refOffset;
        private IRelativeAmplitudeParameter m_mechAtten;
        private IRelativeAmplitudeParameter m_elecAtten;

        /// <summary>
        /// The electronic attenuation state has no change handler here; it is read only in
        /// SyncInitialState, so the visibility of the electronic attenuation annotation is set only
        /// when the initial sync runs.
        /// </summary>
        private IBooleanParameter m_elecAttenState;
        private IEnumParameter m_yScaleType;

        //sweep related
        protected IDoubleParameter m_sweepTime;
        /// <summary>
        /// Stays null when the state has no PvtSweepTime key. InitializeEvents subscribes it only
        /// when present, and FormatSweepTime checks it before choosing it over the normal sweep
        /// time.
        /// </summary>
        private IDoubleParameter m_pvtSweepTime;
        private IDoubleParameter m_sweepTimeFft;

        private IBooleanParameter m_sweepTimeAuto;
        private SweepTypeHWEnumParam m_sweepType;
        private IBooleanParameter m_sweepTypeAuto;
        private IBooleanParameter m_sweptRealtime;
        /// <summary>
        /// Bound to a different key depending on the adapter type (zoom points, PVT points or sweep
        /// points); OnPointsChanged copies its value to the display's point count.
        /// </summary>
        protected IIntParameter m_points;

        /// <summary>
        /// Per-trace arrays. Handlers map a changed element back to its position with
        /// FindIndex(sender) and use that position to index m_display.Traces, so element i of each
        /// array must correspond to display trace i.
        /// </summary>
        private IEnumParameterArray m_traceType;
        private IBooleanParameterArray m_traceUpdate;
        private IBooleanParameterArray m_traceDisplay;
        private IIntParameter m_selectTrace;

        private IBooleanParameter m_centerSpanMode;
        /// <summary>
        /// Its Size drives InitializeTraceLabels and the detector subscription loop. The detector,
        /// the average type and the trace math of the same index together select a trace label
        /// through DisplayUtils.DetectorAnnotation.
        /// </summary>
        private IEnumParameterArray m_detector;

        private IBooleanParameter m_systemAnnotState;
        private IBooleanParameter m_screenAnnotState;
        private IBooleanParameter m_traceAnnotState;
        private IBooleanParameter m_graticuleState;
        /// <summary>
        /// Assigned in InitializeEvents rather than InitializeDataObjects and may be null. When
        /// null, UpdateFrequencyAnnotationVisibility returns without touching X1 and X2, and the
        /// frequency offset is shown whenever it is nonzero.
        /// </summary>
        private IBooleanParameter m_freqAnnotState;

        private IEnumParameter m_trigSource;
        private IDoubleParameter m_trigLevelLine;
        private ITimeParameter m_trigDelay;
        private IBooleanParameter m_dirtyMarker;
        private IEnumParameter m_averType;
        private IEnumParameterArray m_traceMath;
        private IAmplitudeParameter m_pkThreshold;
        private IBooleanParameter m_thresholdState;
        private IRelativeAmplitudeParameter m_pkExc;
        private IBooleanParameter m_pkExcState;
        private IAmplitudeUnitParameter m_yUnit;
        private IImpedanceParameter m_imp;
        /// <summary>
        /// Zero span is subscribed three times, to RepaintSweepName,
        /// ZerSpanForDisplayLinesValueChanged and OnZeroSpanChanged; many other handlers also read
        /// it to choose between frequency behaviour and time behaviour.
        /// </summary>
        private IBooleanParameter m_zeroSpan;
        /// <summary>
        /// When true, RepaintSweepName and FormatSweepTime both treat the sweep type as Swept and
        /// use the gate view sweep text, the GateViewSweepTime value and the gate view start time.
        /// </summary>
        protected IBooleanParameter m_gateViewState;
        protected ITimeParameter m_gateViewStart;
        private IEnumParameter m_viewType;
        private IBooleanParameter m_driState;
        private IBooleanParameter m_xRelativeToTrigger;
        private IBooleanParameter m_AmpcorTableEditorState;
        /// <summary>
        /// Edit-value list taken from the ampcor table editor control held in the state. It is
        /// replaced each time the editor state handler runs; that handler subscribes to its entries
        /// while editing is on and unsubscribes while it is off.
        /// </summary>
        private List<INumericParameter> m_AmpcorEditParameter;
        private IBooleanParameter m_MPAdapterAmpcorTableEditorState;
        private List<INumericParameter> m_MPAdapterAmpcorEditParameter;
        private IBooleanParameter m_LLTableEditorState;
        /// <summary>
        /// Present only when the state contains RtsaVirtualMeas. When its value is RtPvt and a PVT
        /// sweep time parameter exists, FormatSweepTime shows the PVT sweep time instead of the
        /// normal one.
        /// </summary>
        private IEnumParameter m_virtualMeasurement;
        #region <FormatStrings>

        /// <summary>
        /// Display names read once from EnumDisplayNames. RepaintSweepName uses the sweep or gate
        /// view sweep text as the main name and the swept or FFT text inside the bracketed sweep
        /// type.
        /// </summary>
        private string m_strSweep;
        private string m_strGateViewSweep;
        private string m_strSwp;
        private string m_strFft;

        #endregion

        #region Display Lines

        // can't simply bind to it as it may be unvisible for certain adapters; 
        private string[] m_labelDispLine;

        /// <summary>
        /// Per-line label prefixes built in InitializeDataObjects, one per element of the matching
        /// line array: "DL1 ", "DL2 " and so on for horizontal lines, "FL1 " and so on for
        /// frequency lines and "TL1 " and so on for time lines. Each visible label is its prefix
        /// followed by the line's formatted value.
        /// </summary>
        private string[] m_labelFreqLine;

        private string[] m_labelTimeLine;

        #endregion // Display Lines

        /// <summary>
        /// Current adapter type
        /// </summary>
        private GpsaViewType m_adapterType;

        #region TraceZoom

        /// <summary>
        /// Used only by the TraceZoom adapter. Zoom center and span define the frequency range; in
        /// zero span, zoom center time and zoom time define the time range instead, and zoom time
        /// is also the sweep time shown.
        /// </summary>
        private IFrequencyParameter m_zoomCF;
        private IFrequencyParameter m_zoomSpan;
        private ITimeParameter m_zoomCenterTime;
        private ITimeParameter m_zoomTime;

        #endregion

        #region Fmt
        // Absolute Mask
        private IListParameterArray m_fmtAbsFreqValues;
        /// <summary>
        /// Element 0 of each list array holds the upper mask and element 1 the lower mask. The
        /// frequency and amplitude lists of one mask must have equal length before
        /// MaskFreqAmplValues_ValueChanged hands them to the display.
        /// </summary>
        private IListParameterArray m_fmtAbsAmplValues;

        private IEnumParameter m_fmtMaskType;
        private IEnumParameter m_fmtTriggerMask;

        /// <summary>
        /// Spectral and density mask color channels. All the red, green, blue and transparency
        /// parameters are subscribed to MaskColor_ValueChanged, which copies the red, green and
        /// blue values of both masks together on every call.
        /// </summary>
        private IIntParameter m_fmtSpectralRed;
        private IIntParameter m_fmtSpectralGreen;
        private IIntParameter m_fmtSpectralBlue;
        private IIntParameter m_fmtSpectralTransparency;
        private IIntParameter m_fmtSpectralEditorTransparency;
        private IDoubleParameter m_fmtSpectralOpacity;
        private IDoubleParameter m_fmtSpectralEditorOpacity;
        private IDoubleParameter m_fmtSpectralHue;

        private IIntParameter m_fmtDensityRed;
        private IIntParameter m_fmtDensityGreen;
        private IIntParameter m_fmtDensityBlue;
        private IIntParameter m_fmtDensityTransparency;
        private IIntParameter m_fmtDensityEditorTransparency;
        private IDoubleParameter m_fmtDensityHue;
        private IDoubleParameter m_fmtDensityOpacity;
        private IDoubleParameter m_fmtDensityEditorOpacity;

        private IBooleanParameter m_fmtMaskOpacityPreview;

        private IEnumParameter m_themes;

        /// <summary>
        /// Set while UpdateMaskValues writes the display's mask lists back into the list
        /// parameters. MaskFreqAmplValues_ValueChanged checks it and does not send mask data to the
        /// display while it is true.
        /// </summary>
        private bool m_updatingMaskValues = false;
        #endregion

        ///<summary>Set when the display state must be synchronized on the next repaint</summary>
        protected bool m_needInitialUpdate;

        ///<summary>Set when the x axis annotation changed and the display configuration needs an update</summary>
        protected bool m_xAnnotChanged = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="display">The adapted display</param>
        /// <param name="state">XSA state</param>
        /// <param name="adapterType">Current measurement</param>
        public SweptDisplayAdapter(
            GPSADisplay display, IDataDictionary state, GpsaViewType adapterType)
        {
            // Runs before Initialization while m_display is still null, so the property setter
            // only stores the field; Initialization then copies the stored value to the display.
            // The adapter type is stored before Initialization because the format-string,
            // data-object and event setup all branch on it.
            VertDispLineLabelsOnLine = false;
            m_adapterType = adapterType;
            Initialization(display, state);
        }

        #region Display Lines
        /// <summary>
        /// Parallel arrays: value element i pairs with state element i and with display line i. The
        /// handlers below index the value array, the state array and the display's line collection
        /// with the same index.
        /// </summary>
        private IAmplitudeParameterArray m_dLinesArray;
        private IBooleanParameterArray m_dLinesStateArray;
        private IFrequencyParameterArray m_fLinesArray;
        private IBooleanParameterArray m_fLinesStateArray;
        private ITimeParameterArray m_tLinesArray;
        private IBooleanParameterArray m_tLinesStateArray;
        //New Parameters Added for DlF, DlT, DLP
        private IAmplitudeParameter m_pnoiseHorzLine;
        /// <summary>
        /// One horizontal amplitude line and one vertical frequency line. The state array holds two
        /// booleans: element 0 switches the horizontal line and element 1 the vertical line, as
        /// On_PnoiseEvent reads them.
        /// </summary>
        private IFrequencyParameter m_pnoiseVertLine;
        private IBooleanParameterArray m_pnoiseLinesStateArray;

        /// <summary>
        /// Main and sub channel vertical lines. Their value and state handlers rewrite every line
        /// of the array on each change, not only the element that changed.
        /// </summary>
        private IDoubleParameterArray m_mainChVertDLFreqsArray;
        private IBooleanParameterArray m_mainChVertDLStatesArray;
        private IDoubleParameterArray m_subChVertDLFreqsArray;
        private IBooleanParameterArray m_subChVertDLStatesArray;

        private bool _vertDispLineLabelsOnLine;
        /// <summary>
        /// Chooses the time line label style in TimeLinesController: false gives the long
        /// "T&lt;n&gt; &lt;value&gt;s DELAY &lt;delay&gt;" form, true gives the short prefix plus
        /// the formatted value. The setter forwards the value to the display only when a display is
        /// already attached.
        /// </summary>
        public bool VertDispLineLabelsOnLine
        {
            get { return _vertDispLineLabelsOnLine; }
            set 
            { 
                _vertDispLineLabelsOnLine = value;
                if (this.m_display != null)
                {
                    this.m_display.VertDisplayLinesLabelOnLine = value;
                }
            }
        }
        #endregion

        #region Common Methods

        /// <summary>
        /// Common Initialization code.
        /// </summary>
        /// <param name="display">display instance</param>
        /// <param name="state">xsa state</param>
        private void Initialization(GPSADisplay display, IDataDictionary state)
        {
            // The order of steps matters: the display and state must be stored before the other
            // steps read them, m_tasks must exist before any handler can set a flag, and the
            // annotation parameters from InitializeFormatStrings must exist before any handler
            // formats frequencies.
            m_display = display;
            m_state = state;
            m_eventConnectionManager = new EventConnectionManager();

            // group updates for efficiency
            this.m_tasks = new UpdateTasks();

            // vert dl
			m_display.VertDisplayLinesLabelOnLine = _vertDispLineLabelsOnLine;

            // InitializeDataObjects has to run before InitializeEvents, which subscribes the
            // parameters it fetched, and before InitializeTraceLabels, which sizes its loop from
            // the detector array.
            InitializeFormatStrings();
            InitializeDataObjects();
            InitializeEvents();
            InitializeTraceLabels();

            // Requests an annotation redraw so the labels and titles set during initialization
            // appear.
            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// Read annotation format strings from resources
        /// </summary>
        private void InitializeFormatStrings()
        {
            // These names feed RepaintSweepName. The gate view text replaces the normal sweep text
            // while gate view is on, and the swept or FFT text fills the bracketed sweep type part
            // of the name.
            m_strSweep = EnumDisplayNames.GpsaSweep;
            m_strGateViewSweep = EnumDisplayNames.GpsaGateViewSweep;
            m_strSwp = EnumDisplayNames.GpsaSwp;
            m_strFft = EnumDisplayNames.GpsaFFT;

            // With external format on, the X1 and X2 annotation show the FormatedString that
            // FormatFreqAnnot writes, instead of formatting a value themselves.
            m_display.Annotation.XAxis.X1.UseExternalFormat = true;
            m_display.Annotation.XAxis.X2.UseExternalFormat = true;

            // The four frequency annotation parameters start with the same Hz format and accuracy
            // and a value of zero. FormatStartFreq and FormatStopFreq fill their values, and
            // FormatFreqAnnot later replaces the FormatString of the center and stop parameters
            // with one chosen from the value and the span.
            this.m_centerFreqAnnot = new FrequencyParameter();
            this.m_centerFreqAnnot.FormatString = "{0:A4}Hz";
            this.m_centerFreqAnnot.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Complex(12, 0);
            this.m_centerFreqAnnot.Value = 0;

            this.m_spanAnnot = new FrequencyParameter();
            this.m_spanAnnot.FormatString = "{0:A4}Hz";
            this.m_spanAnnot.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Complex(12, 0);
            this.m_spanAnnot.Value = 0;

            this.m_startFreqAnnot = new FrequencyParameter();
            this.m_startFreqAnnot.FormatString = "{0:A4}Hz";
            this.m_startFreqAnnot.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Complex(12, 0);
            this.m_startFreqAnnot.Value = 0;

            this.m_stopFreqAnnot = new FrequencyParameter();
            this.m_stopFreqAnnot.FormatString = "{0:A4}Hz";
            this.m_stopFreqAnnot.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Complex(12, 0);
            this.m_stopFreqAnnot.Value = 0;

            // Holds whichever sweep time FormatSweepTime picks (normal, PVT, gate view or zoom);
            // its formatted value becomes the sweep time annotation text, with a "~" prefix for
            // FFT.
            this.m_sweepTimeAnnot = new TimeParameter();
            this.m_sweepTimeAnnot.FormatString = "{0:A4}s";
            this.m_sweepTimeAnnot.Value = 0;

            #region ZoomSweep
            // Also uses above member variables, but with different names and xaxis annotation
            if (this.m_adapterType == GpsaViewType.TraceZoom)
            {
                // Replaces the x axis titles with zoom titles and switches the span and stop
                // prefixes, so every frequency label of a TraceZoom view reads as a zoom value.
                m_display.Annotation.XAxis.X1Title[0] = "Zoom Center";
                m_display.Annotation.XAxis.X1Title[1] = "Zoom Start";

                m_display.Annotation.XAxis.X2Title[0] = "Zoom Span";
                m_display.Annotation.XAxis.X2Title[1] = "Zoom Stop";

                m_span = "Zoom Span ";
                m_stop = "Zoom Stop ";
            }
            #endregion
        }
        
        /// <summary>
        /// Initialize data objects
        /// </summary>
        private void InitializeDataObjects()
        {
            // XSA parameters
            m_startFreq = m_state.SafeGet<IFrequencyParameter>("Start Frequency UI");
            // SafeGet fetches each parameter by its string key, so the keys must match the state
            // dictionary exactly. The objects fetched here are kept for the adapter's lifetime,
            // and the handlers read their current values on every event.
            m_stopFreq = m_state.SafeGet<IFrequencyParameter>("Stop Frequency UI");

            #region TraceZoom
            // The zoom parameters are fetched for every adapter type, but InitializeEvents
            // subscribes them only for TraceZoom, and FormatSweepTime and FormatFreqAnnot use them
            // only in that view.
            m_zoomCF = m_state.SafeGet<IFrequencyParameter>("TraceZoomCF");
            m_zoomSpan = m_state.SafeGet<IFrequencyParameter>("TraceZoomSpan");
            m_zoomCenterTime = m_state.SafeGet<ITimeParameter>("TraceZoomCenterTime");
            m_zoomTime = m_state.SafeGet<ITimeParameter>("TraceZoomTime");
            #endregion

            m_freqOffset = m_state.SafeGet<IFrequencyParameter>("Frequency Offset");

            // The point count key depends on the view: TraceZoom and Pvt have their own point
            // parameters, and every other view uses the normal sweep points.
            if (this.m_adapterType == GpsaViewType.TraceZoom)
            {
                this.m_points = m_state.SafeGet<IIntParameter>("TraceZoomPoints");
            }
            else if (this.m_adapterType == GpsaViewType.Pvt)
            {
                this.m_points = m_state.SafeGet<IIntParameter>("PvtPoints");
            }
            else
            {
                this.m_points = m_state.SafeGet<IIntParameter>("Sweep Points");
            }

            m_xScaleType = m_state.SafeGet<IEnumParameter>("X Axis Scale");

            m_totalAtten = m_state.SafeGet<IRelativeAmplitudeParameter>("TotalAtten");
            m_refOffset = m_state.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset");
            m_mechAtten = m_state.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten");
            m_elecAtten = m_state.SafeGet<IRelativeAmplitudeParameter>("Electrical Atten");
            m_elecAttenState = m_state.SafeGet<IBooleanParameter>("Electrical Atten State");
            m_yScaleType = m_state.SafeGet<IEnumParameter>("Y Scale Type");

            m_trigSource = m_state.SafeGet<IEnumParameter>("TriggerSource");
            m_trigDelay = m_state.SafeGet<ITimeParameter>("Trigger Delay");
            m_trigLevelLine = m_state.SafeGet<IDoubleParameter>("Video Trigger Level");

            // Checked with Contains first so that a state without a PVT sweep time leaves the
            // field null instead of requiring the key.
            if (m_state.Contains("PvtSweepTime"))
            {
                m_pvtSweepTime = m_state.SafeGet<ITimeParameter>("PvtSweepTime");
            }
            m_sweepTime = m_state.SafeGet<ITimeParameter>("Sweep Time");

            m_sweepTimeFft = m_state.SafeGet<ITimeParameter>("SweepTimeFft");
            m_sweepTimeAuto = m_state.SafeGet<IBooleanParameter>("Sweep Time Auto");
            m_sweepType = m_state.SafeGet<SweepTypeHWEnumParam>("Sweep Type");
            m_sweepTypeAuto = m_state.SafeGet<IBooleanParameter>("SweepTypeMode");
            // Read through the indexer with an as-cast, so an entry that is not an
            // IBooleanParameter leaves the field null; InitializeEvents subscribes it only when it
            // is not null.
            this.m_sweptRealtime = (m_state["SweptDensityActive"]) as IBooleanParameter;

            m_traceType = m_state.SafeGet<IEnumParameterArray>("Trace Type");
            m_traceUpdate = m_state.SafeGet<IBooleanParameterArray>("Trace Update");
            m_traceDisplay = m_state.SafeGet<IBooleanParameterArray>("Trace Display");
            m_selectTrace = m_state.SafeGet<IIntParameter>("SelectedTrace");
            m_centerSpanMode = m_state.SafeGet<IBooleanParameter>("CenterSpanMode");
            m_detector = m_state.SafeGet<IEnumParameterArray>("Detector");

            m_systemAnnotState = m_state.SafeGet<IBooleanParameter>("SystemAnnotations");
            m_screenAnnotState = m_state.SafeGet<IBooleanParameter>("ScreenAnnotState");
            m_traceAnnotState = m_state.SafeGet<IBooleanParameter>("TraceAnnotState");
            m_graticuleState = m_state.SafeGet<IBooleanParameter>("GraticuleState");

            m_dirtyMarker = m_state.SafeGet<IBooleanParameter>("DirtyMarker");
            m_averType = m_state.SafeGet<IEnumParameter>("Average Type");
            m_traceMath = m_state.SafeGet<IEnumParameterArray>("TraceMathType");
            m_pkThreshold = m_state.SafeGet<IAmplitudeParameter>("PeakThreshold");
            m_thresholdState = m_state.SafeGet<IBooleanParameter>("PeakThreshLineState");
            m_pkExc = m_state.SafeGet<IRelativeAmplitudeParameter>("PeakExcursion");
            m_pkExcState = m_state.SafeGet<IBooleanParameter>("PeakExcursionOn");
            m_yUnit = m_state.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
            m_imp = m_state.SafeGet<IImpedanceParameter>("Impedance");
            m_zeroSpan = m_state.SafeGet<IBooleanParameter>("ZeroSpanBoolean");
            m_viewType = m_state.SafeGet<IEnumParameter>("ViewType");

            this.m_gateViewState = m_state.SafeGet<IBooleanParameter>("GateView");
            this.m_gateViewStart = m_state.SafeGet<ITimeParameter>("GateViewStartTime");

            this.m_driState = m_state.SafeGet<IBooleanParameter>("DRIState");
            this.m_xRelativeToTrigger = m_state.SafeGet<IBooleanParameter>("XAxisRelativeToTrigger");

            this.m_AmpcorTableEditorState = m_state.SafeGet<IBooleanParameter>("AmpcorTableEditorState");
            this.m_MPAdapterAmpcorTableEditorState = m_state.SafeGet<IBooleanParameter>("MPAdapterAmpcorTableEditorState");
            this.m_LLTableEditorState = m_state.SafeGet<IBooleanParameter>("LimitsTableEditorState");

            #region <Fmt>

            this.m_fmtAbsFreqValues = m_state.SafeGet<IListParameterArray>("FmtAbsFreqValues");
            this.m_fmtAbsAmplValues = m_state.SafeGet<IListParameterArray>("FmtAbsAmplValues");

            this.m_fmtMaskType = m_state.SafeGet<IEnumParameter>("FmtMaskType");
            this.m_fmtTriggerMask = m_state.SafeGet<IEnumParameter>("FmtTriggerMask");

            this.m_fmtSpectralRed = m_state.SafeGet<IIntParameter>("FmtSpectralRed");
            this.m_fmtSpectralGreen = m_state.SafeGet<IIntParameter>("FmtSpectralGreen");
            this.m_fmtSpectralBlue = m_state.SafeGet<IIntParameter>("FmtSpectralBlue");
            this.m_fmtSpectralTransparency = m_state.SafeGet<IIntParameter>("FmtSpectralTransparency");
            this.m_fmtSpectralEditorTransparency = m_state.SafeGet<IIntParameter>("FmtSpectralEditorTransparency");
            this.m_fmtSpectralHue = m_state.SafeGet<IDoubleParameter>("FmtSpectralMaskHue");
            this.m_fmtSpectralOpacity = m_state.SafeGet<IDoubleParameter>("FmtSpectralMaskOpacity");
            this.m_fmtSpectralEditorOpacity = m_state.SafeGet<IDoubleParameter>("FmtSpectralMaskEditorOpacity");

            this.m_fmtDensityRed = m_state.SafeGet<IIntParameter>("FmtDensityRed");
            this.m_fmtDensityGreen = m_state.SafeGet<IIntParameter>("FmtDensityGreen");
            this.m_fmtDensityBlue = m_state.SafeGet<IIntParameter>("FmtDensityBlue");
            this.m_fmtDensityTransparency = m_state.SafeGet<IIntParameter>("FmtDensityTransparency");
            this.m_fmtDensityEditorTransparency = m_state.SafeGet<IIntParameter>("FmtDensityEditorTransparency");
            this.m_fmtDensityHue = m_state.SafeGet<IDoubleParameter>("FmtDensityMaskHue");
            this.m_fmtDensityOpacity = m_state.SafeGet<IDoubleParameter>("FmtDensityMaskOpacity");
            this.m_fmtDensityEditorOpacity = m_state.SafeGet<IDoubleParameter>("FmtDensityMaskEditorOpacity");
            this.m_fmtMaskOpacityPreview = m_state.SafeGet<IBooleanParameter>("FmtMaskOpacityPreview");

            this.m_themes= m_state.SafeGet<IEnumParameter>("Themes");

            #endregion

            #region <DisplayLines>
            // The display line keys come from DisplayLinesNameStrings constants rather than
            // literals.
            this.m_dLinesArray = m_state.SafeGet<IAmplitudeParameterArray>(DisplayLinesNameStrings.DefinedLineArray);
            this.m_dLinesStateArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.DefinedLineStateArray);

            this.m_fLinesArray = m_state.SafeGet<IFrequencyParameterArray>(DisplayLinesNameStrings.FrequencyLineArray);
            this.m_fLinesStateArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.FrequencyLineStateArray);

            this.m_tLinesArray = m_state.SafeGet<ITimeParameterArray>(DisplayLinesNameStrings.TimeLineArray);
            this.m_tLinesStateArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.TimeLineStateArray);

            //NEWP added for DLF, DLT, DLP
            this.m_pnoiseHorzLine = m_state.SafeGet<IAmplitudeParameter>(DisplayLinesNameStrings.PnoiseHorzLine);
            this.m_pnoiseVertLine = m_state.SafeGet<IFrequencyParameter>(DisplayLinesNameStrings.PnoiseVertLine);
            this.m_pnoiseLinesStateArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.PnoiseHorzVertStates);

            this.m_mainChVertDLFreqsArray = m_state.SafeGet<IDoubleParameterArray>(DisplayLinesNameStrings.MainChVertDLFreqs);
            this.m_mainChVertDLStatesArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.MainChVertDLStates);
            this.m_subChVertDLFreqsArray = m_state.SafeGet<IDoubleParameterArray>(DisplayLinesNameStrings.SubChVertDLFreqs);
            this.m_subChVertDLStatesArray = m_state.SafeGet<IBooleanParameterArray>(DisplayLinesNameStrings.SubChVertDLStates);

            #endregion

            // Optional like the PVT sweep time: only fetched when the state has the key, and
            // subscribed only when the field ended up non-null.
            if (m_state.Contains("RtsaVirtualMeas"))
            {
                m_virtualMeasurement = m_state.SafeGet<IEnumParameter>("RtsaVirtualMeas");
            }

            #region Display Lines

            // horizontal display lines
            this.m_labelDispLine = new string[this.m_dLinesArray.Size];
            // The label arrays are sized from the parameter arrays so label i always names value
            // line i; with three horizontal lines the prefixes are "DL1 ", "DL2 " and "DL3 ".
            for (int i = 0; i < this.m_dLinesArray.Size; i++)
            {
                this.m_labelDispLine[i] = "DL" + (i + 1) + " ";
            }

            // vertical display lines
            this.m_labelFreqLine = new string[this.m_fLinesArray.Size];
            for (int i = 0; i < this.m_fLinesArray.Size; i++)
            {
                this.m_labelFreqLine[i] = "FL" + (i + 1) + " ";
            }

            // trigger delay(vertical) display lines
            this.m_labelTimeLine = new string[this.m_tLinesArray.Size];
            for (int i = 0; i < this.m_tLinesArray.Size; i++)
            {
                this.m_labelTimeLine[i] = "TL" + (i + 1) + " ";
            }

            #endregion
        }

        /// <summary>
        /// Initialize events
        /// </summary>
        private void InitializeEvents()
        {
            // Arms the full SyncInitialState for the next repaint; ConnectEvents sets the same
            // flag again.
            this.m_needInitialUpdate = true;

            // Only the frequency source of the current adapter type is subscribed: normal views
            // follow start and stop frequency, while TraceZoom follows the four zoom parameters,
            // all through OnZoomFreqChanged.
            if (this.m_adapterType != GpsaViewType.TraceZoom)
            {
                m_eventConnectionManager.Add(m_startFreq, OnStartFreqChanged);
                m_eventConnectionManager.Add(m_stopFreq, OnStopFreqChanged);
            }
            else
            {
                m_eventConnectionManager.Add(m_zoomCF, OnZoomFreqChanged);
                m_eventConnectionManager.Add(m_zoomSpan, OnZoomFreqChanged);
                m_eventConnectionManager.Add(m_zoomCenterTime, OnZoomFreqChanged);
                m_eventConnectionManager.Add(m_zoomTime, OnZoomFreqChanged);
            }

            m_eventConnectionManager.Add(m_freqOffset, OnFreqOffsetChanged);
            m_eventConnectionManager.Add(m_xScaleType, OnXScaleTypeChanged);

            m_eventConnectionManager.Add(m_totalAtten, OnTotalAttenChanged);
            m_eventConnectionManager.Add(m_refOffset, OnRefOffsetChanged);
            m_eventConnectionManager.Add(m_mechAtten, OnMechAttenChanged);
            m_eventConnectionManager.Add(m_elecAtten, OnElecAttenChanged);
            // Y scale type, Y unit and impedance share OnYUnitChanged, which updates the display
            // unit, rebuilds the display line formats and repositions the trigger and peak
            // threshold lines.
            m_eventConnectionManager.Add(m_yScaleType, OnYUnitChanged);

            m_eventConnectionManager.Add(m_trigSource, TriggerSourceChanged);
            m_eventConnectionManager.Add(m_trigLevelLine, TriggerLevelChanged);

            // Sweep time, PVT sweep time and FFT sweep time share OnSweepTimeChanged, which only
            // flags the sweep time task so the text is rebuilt on the next repaint.
            m_eventConnectionManager.Add(m_sweepTime, OnSweepTimeChanged);
            if (m_pvtSweepTime != null)
            {
                m_eventConnectionManager.Add(m_pvtSweepTime, OnSweepTimeChanged);
            }
            m_eventConnectionManager.Add(m_xRelativeToTrigger, this.OnXAxisRelativeChanged);

            m_eventConnectionManager.Add(m_sweepTimeFft, OnSweepTimeChanged);
            // Each parameter that changes the sweep-time label name (auto sweep time, sweep type,
            // its auto mode, swept density and, below, zero span) reruns RepaintSweepName.
            m_eventConnectionManager.Add(m_sweepTimeAuto, RepaintSweepName);

            m_eventConnectionManager.Add(this.m_sweepType, this.RepaintSweepName);

            m_eventConnectionManager.Add(m_sweepTypeAuto, RepaintSweepName);

            if (this.m_sweptRealtime != null)
            {
                m_eventConnectionManager.Add(this.m_sweptRealtime, RepaintSweepName);
            }

            m_eventConnectionManager.Add(m_points, OnPointsChanged);

            // Each element of the per-trace arrays gets its own subscription to a shared handler;
            // the handler recovers the element index from the sender.
            for (int i = 0; i < m_traceType.Size; i++)
            {
                this.m_eventConnectionManager.Add(m_traceType[i], TraceTypeChanged);
            }

            for (int i = 0; i < m_traceUpdate.Size; i++)
            {
                this.m_eventConnectionManager.Add(this.m_traceUpdate[i], this.TraceUpdateChanged);
            }

            for (int i = 0; i < m_traceDisplay.Size; i++)
            {
                this.m_eventConnectionManager.Add(this.m_traceDisplay[i], TraceDisplayChanged);
            }

            m_eventConnectionManager.Add(m_selectTrace, SelectTraceNumChanged);

            m_eventConnectionManager.Add(m_centerSpanMode, OnXAnnotationChange);

            for (int i = 0; i < m_detector.Size; i++)
            {
                this.m_eventConnectionManager.Add(m_detector[i], DetectorChanged);
            }

            m_eventConnectionManager.Add(m_systemAnnotState, SystemAnnotStateChange);
            m_eventConnectionManager.Add(m_screenAnnotState, ScreenAnnotStateChanged);
            m_eventConnectionManager.Add(m_traceAnnotState, TraceAnnotStateChanged);
            m_eventConnectionManager.Add(m_graticuleState, GraticuleStateChanged);

            m_eventConnectionManager.Add(m_dirtyMarker, DirtyMarkerValueChanged);

            m_eventConnectionManager.Add(m_averType, AverTypeChanged);

            for (int i = 0; i < m_traceMath.Size; i++)
            {
                this.m_eventConnectionManager.Add(this.m_traceMath[i], TraceMathChanged);
            }

            m_eventConnectionManager.Add(m_pkThreshold, PkThresholdChanged);
            m_eventConnectionManager.Add(m_thresholdState, PkThresStateChanged);
            m_eventConnectionManager.Add(m_pkExc, PkExcursionChanged);
            m_eventConnectionManager.Add(m_pkExcState, PkExcStateChanged);
            m_eventConnectionManager.Add(m_yUnit, OnYUnitChanged);
            m_eventConnectionManager.Add(m_imp, OnYUnitChanged);

            // Zero span gets three handlers: one for the sweep name, one for the vertical display
            // lines and one for the x axis scale and annotation.
            m_eventConnectionManager.Add(m_zeroSpan, RepaintSweepName);
            m_eventConnectionManager.Add(m_zeroSpan, ZerSpanForDisplayLinesValueChanged);
            m_eventConnectionManager.Add(m_zeroSpan, OnZeroSpanChanged);

            m_eventConnectionManager.Add(this.m_driState, OnDriStateChanged);
            m_eventConnectionManager.Add(this.m_AmpcorTableEditorState, this.AmpcorTableEditorState_ValueChanged);
            m_eventConnectionManager.Add(this.m_MPAdapterAmpcorTableEditorState, this.MPAdapterAmpcorTableEditorState_ValueChanged);
            m_eventConnectionManager.Add(this.m_LLTableEditorState, this.LLTableEditorState_ValueChanged);

            m_eventConnectionManager.Add(m_viewType, OnViewType_ValueChanged);

            #region <Fmt>
            // Every list of both mask arrays feeds the same handler, which always resends all four
            // lists together.
            for (int i = 0; i < this.m_fmtAbsFreqValues.Size; i++)
            {
                m_eventConnectionManager.Add(this.m_fmtAbsFreqValues[i], this.MaskFreqAmplValues_ValueChanged);
            }
            for (int i = 0; i < this.m_fmtAbsFreqValues.Size; i++)
            {
                m_eventConnectionManager.Add(this.m_fmtAbsAmplValues[i], this.MaskFreqAmplValues_ValueChanged);
            }

            m_eventConnectionManager.Add(this.m_fmtMaskType, this.MaskType_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtTriggerMask, this.TriggerMask_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralRed, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralGreen, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralBlue, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralTransparency, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralEditorTransparency, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralHue, this.MaskSpectralHue_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralOpacity, this.MaskSpectralOpacity_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtSpectralEditorOpacity, this.MaskSpectralEditorOpacity_ValueChanged);

            m_eventConnectionManager.Add(this.m_fmtDensityRed, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityGreen, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityBlue, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityTransparency, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityEditorTransparency, this.MaskColor_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityHue, this.MaskDensityHue_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityOpacity, this.MaskDensityOpacity_ValueChanged);
            m_eventConnectionManager.Add(this.m_fmtDensityEditorOpacity, this.MaskDensityEditorOpacity_ValueChanged);

            m_eventConnectionManager.Add(this.m_fmtMaskOpacityPreview, this.MaskOpacityPreview_ValueChanged);

            m_eventConnectionManager.Add(this.m_themes, this.Theme_ValueChanged);

            // Subscribed directly on the display rather than through the connection manager, so
            // DisconnectEvents leaves it attached. UpdateMaskValues writes the display's mask
            // lists back into the state parameters.
            this.m_display.SpectralMask.MaskValuesUpdated += this.UpdateMaskValues;
            #endregion


            #region <DisplayLines>

            // Horizontal lines have separate value and state handlers; frequency and time lines
            // send both value and state changes to one controller that rebuilds every line of its
            // family.
            for (int i = 0; i < m_dLinesArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_dLinesArray[i], this.DisplayLinesValueChanged);
                m_eventConnectionManager.Add(m_dLinesStateArray[i], this.DisplayLinesStateValueChanged);
            }

            for (int i = 0; i < this.m_fLinesArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_fLinesArray[i], this.FrequencyLinesController);
                m_eventConnectionManager.Add(m_fLinesStateArray[i], this.FrequencyLinesController);
            }

            for (int i = 0; i < this.m_tLinesArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_tLinesArray[i], this.TimeLinesController);
                m_eventConnectionManager.Add(m_tLinesStateArray[i], this.TimeLinesController);
            }

            // changes in trigger delay shift the time for all vertical display lines.
            m_eventConnectionManager.Add(m_trigDelay, this.TimeLinesController);

            // New Events added for DLF, DLT and DLP
            m_eventConnectionManager.Add(m_pnoiseHorzLine, this.PnoiseHorzValueChanged);
            m_eventConnectionManager.Add(m_pnoiseVertLine, this.PnoiseVertValueChanged);
            // Both state elements go to the same controller, which repositions both lines and
            // reapplies both visibilities.
            m_eventConnectionManager.Add(m_pnoiseLinesStateArray[0], this.PnoiseHorzVertLinesController);
            m_eventConnectionManager.Add(m_pnoiseLinesStateArray[1], this.PnoiseHorzVertLinesController);

            for (int i = 0; i < this.m_mainChVertDLFreqsArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_mainChVertDLFreqsArray[i], this.MainChDLValueChanged);
            }
            for (int i = 0; i < this.m_mainChVertDLStatesArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_mainChVertDLStatesArray[i], this.MainChDLStateValueChanged);
            }
            for (int i = 0; i < this.m_subChVertDLFreqsArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_subChVertDLFreqsArray[i], this.SubChDLValueChanged);
            }
            for (int i = 0; i < this.m_subChVertDLStatesArray.Size; i++)
            {
                m_eventConnectionManager.Add(m_subChVertDLStatesArray[i], this.SubChDLStateValueChanged);
            }
            #endregion

            // Subscribed only when the RtsaVirtualMeas parameter was found.
            if (m_virtualMeasurement != null)
            {
                m_eventConnectionManager.Add(m_virtualMeasurement, OnVirtualMeasChanged);
            }

            // The sweep time annotation shows the FormatedString written by FormatSweepTime.
            this.m_display.Annotation.XAxis.SweepTime.UseExternalFormat = true;
            // Fetched with an as-cast, so the adapter works without a frequency annotation
            // visibility parameter; its handler is subscribed only when one exists.
            m_freqAnnotState = m_state["FrequencyAnnotationVisible"] as IBooleanParameter;
            if (m_freqAnnotState != null)
                m_eventConnectionManager.Add(m_freqAnnotState, OnFrequencyAnnotationVisibleChanged);
        }

        /// <summary>
        /// Utility to reset display state to the GPSA state params.
        /// </summary>
        public virtual void SyncInitialState()
        {
            // Runs the handlers once with a null event argument to copy the whole current state
            // onto the display; RepaintHandler calls it on the first repaint after ConnectEvents.
            // TraceZoom views take their range from the zoom parameters and other views from start
            // and stop frequency. It is virtual, so a subclass override can extend it.
            if (this.m_adapterType == GpsaViewType.TraceZoom)
            {
                this.OnZoomFreqChanged(this, null);
                this.OnXAnnotationChange(this, null); // this is done above, but full call needed if Span is 0.
            }
            else
            {
                this.OnStartFreqChanged(this, null);
                this.OnStopFreqChanged(this, null);
            }
            this.MaskType_ValueChanged(this, null);
            this.TriggerMask_ValueChanged(this, null);
            this.MaskColor_ValueChanged(this,null);
            this.MaskSpectralHue_ValueChanged(this, null);
            this.MaskSpectralOpacity_ValueChanged(this, null);
            this.MaskSpectralEditorOpacity_ValueChanged(this, null);

            this.MaskDensityHue_ValueChanged(this, null);
            this.MaskDensityEditorOpacity_ValueChanged(this, null);
            this.MaskDensityOpacity_ValueChanged(this, null);
        
            this.MaskOpacityPreview_ValueChanged(this, null);

            this.Theme_ValueChanged(this, null);

            this.OnFreqOffsetChanged(this, null);
            this.OnXScaleTypeChanged(this, null);

            this.OnTotalAttenChanged(this, null);
            this.OnRefOffsetChanged(this, null);
            this.OnMechAttenChanged(this, null);

            // uses display text instead of member variable
            this.m_display.ElecAtten.Name = "Elec Atten:";
            // The electronic attenuation annotation shows while its state is on and is hidden
            // again when it is off.
            if (m_elecAttenState.Value)
            {
                this.m_display.ElecAtten.Visible = true;
            }
            else
            {
                this.m_display.ElecAtten.Visible = false;
            }
            this.OnElecAttenChanged(this, null);
            TriggerSourceChanged(this, null);
            TriggerLevelChanged(this, null);
            OnPointsChanged(this, null);

            // SystemAnnotStateChange itself calls the screen and trace annotation handlers when
            // system annotation is on, so those two run twice during the sync and set the same
            // values both times.
            SystemAnnotStateChange(this, null);
            ScreenAnnotStateChanged(this, null);
            TraceAnnotStateChanged(this, null);
            GraticuleStateChanged(this, null);

            DirtyMarkerValueChanged(this, null);
            AverTypeChanged(this, null);
            PkThresholdChanged(this, null);
            PkThresStateChanged(this, null);
            PkExcursionChanged(this, null);
            PkExcStateChanged(this, null);
            OnYUnitChanged(this, null);

            OnViewType_ValueChanged(this, null);

            #region <Fmt>
            this.MaskFreqAmplValues_ValueChanged(this, null);
            #endregion

            // The sweep time text is formatted directly here, and RepaintSweepName also flags the
            // sweep time task, so the next repaint formats it again.
            OnXAxisRelativeChanged(this, null);
            this.FormatSweepTime(this, null);
            this.RepaintSweepName(this, null);
            // Run only when the parameter exists; it sets X1 and X2 visibility and reruns the
            // frequency offset handler.
            if (m_freqAnnotState != null)
                this.OnFrequencyAnnotationVisibleChanged(m_freqAnnotState, EventArgs.Empty);
        }

        private void InitializeTraceLabels()
        {
            // Sets each trace label from the detector, average type and trace math at the same
            // index, the same rule DetectorChanged and TraceMathChanged apply later. The display
            // must have at least as many traces as the detector array has elements, since each
            // index is used for both.
            for (int i = 0; i < m_detector.Size; i++)
            {
                Detector det = (Detector)m_detector[i].Value;
                IEnumParameter avg = m_state.SafeGet<IEnumParameter>("Average Type");
                AverageType averType = (AverageType)avg.Value;
                IEnumParameterArray mathFormula = m_state.SafeGet<IEnumParameterArray>("TraceMathType");
                TraceMathMode MathFormula = (TraceMathMode)mathFormula[i].Value;
                m_display.Traces[i].Label.Name = DisplayUtils.DetectorAnnotation(det, averType, MathFormula);
            }
        }

        /// <summary>
        /// Execute a method on the display control thread
        /// </summary>
        /// <param name="meth">Method to execute</param>
        protected void SafeExecute(MethodInvoker meth)
        {
            // Every deferred display update goes through here. The delegate reads the adapter's
            // fields when it runs, so it uses the parameter values current at that time rather
            // than those at the moment the event fired.
            m_display.SafeBeginInvoke(meth);
        }

        /// <summary>
        /// Connects the event handlers for UI change updates
        /// </summary>
        public virtual void ConnectEvents()
        {
            // Connects the registered parameter handlers, hooks the repaint event and arms the
            // initial sync, so the first repaint after reconnecting rebuilds the whole display
            // state from the parameters.
            this.m_eventConnectionManager.ConnectEvents();
            this.m_display.Repainted += RepaintHandler;
            this.m_needInitialUpdate = true;
        }

        /// <summary>
        /// DisConnects the event handlers for UI change updates
        /// </summary>
        public virtual void DisconnectEvents()
        {
            // Removes the registered parameter handlers and the repaint hook; the mask update
            // subscription made directly on the display in InitializeEvents stays attached.
            this.m_eventConnectionManager.DisconnectEvents();
            this.m_display.Repainted -= RepaintHandler;
        }

        /// <summary>
        /// Helper function which just sets the refresh annotation flag
        /// </summary>
        protected void RefreshAnnot()
        {
            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// Helper function which just sets the refresh data flag
        /// </summary>
        protected void RefreshData()
        {
            // Across this class, text and line changes request an annotation refresh, while trace
            // labels, trace on/off, view mode, dirty marker and mask data request a data refresh.
            m_display.RefreshData = true;
        }

        /// <summary>
        /// Handler for Trigger Source. Shows trigger lines; updates level
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TriggerSourceChanged(object sender, EventArgs e)
        {
            // Only a video trigger shows the trigger level line, and the line is repositioned when
            // it becomes visible. A limit-test-fail trigger arms the mask as a trigger with mask
            // drawing off and resends the mask data; any other source clears both, except while
            // the LimitTest view keeps them set.
            MethodInvoker del = delegate
            {
                    bool enable;
                TriggerSource src = (TriggerSource)m_trigSource.Value;
                
                enable = src == TriggerSource.Video;
                this.m_display.TrigLevelLine.Visible = enable;
                m_display.RefreshAnnotation = true;
                if (enable) 
                      TriggerLevelChanged(sender, e);

                if (src == TriggerSource.LimitTestFail)
                {
                    m_display.SpectralMask.MaskTrigger = true;
                    m_display.SpectralMask.MaskState = false;
                    MaskFreqAmplValues_ValueChanged(this, null);
                }
                else
                {
                    if(!(m_viewType.Value.Equals(GpsaViewType.LimitTest)))
                    {
                        m_display.SpectralMask.MaskTrigger = false;
                        m_display.SpectralMask.MaskState = false;
                    }
                }               
           };
             
            this.SafeExecute(del);
        }

        /// <summary>
        /// Updates the trigger level line position
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
         protected void TriggerLevelChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The level is converted through DisplayConvertY like every other amplitude line
                // here, and OnYUnitChanged calls this handler again after a unit change so the
                // line follows the current Y unit. The annotation is refreshed only when the line
                // is visible.
                this.m_display.TrigLevelLine.Value =
                    DisplayConvertY.Perform(this.m_display,  m_state,
                        m_trigLevelLine.Value);
                if (this.m_display.TrigLevelLine.Visible)
                    m_display.RefreshAnnotation = true;
            };
            SafeExecute(del);
        }       
        
        /// <summary>
        /// Updates the start frequency annotation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void OnStartFreqChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // Copies the start frequency to the display and to every trace, formats the
                // annotation text immediately and also flags the start task, so RepaintHandler
                // formats it once more on the next repaint.
                this.m_tasks.StartFreq = true;
                this.m_display.StartFreq = m_startFreq.Value;

                for (int i = 0; i < this.m_display.Traces.Count; i++)
                {
                    this.m_display.Traces[i].StartFreq = m_startFreq.Value;
                }
                FormatStartFreq(this, EventArgs.Empty);

                m_display.RefreshAnnotation = true;
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Updates the stop frequency annotation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void OnStopFreqChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                this.m_tasks.StopFreq = true;
                this.m_display.StopFreq = m_stopFreq.Value;

                for (int i = 0; i < this.m_display.Traces.Count; i++)
                {
                    this.m_display.Traces[i].StopFreq = m_stopFreq.Value;
                }

                m_display.RefreshAnnotation = true;
                FormatStopFreq(this, EventArgs.Empty);
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Updates the zoomed in frequency range.
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void OnZoomFreqChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // All three tasks are flagged because a zoom change moves both ends of the range
                // and changes the zoom time that FormatSweepTime shows as the sweep time.
                this.m_tasks.StartFreq = true;
                this.m_tasks.StopFreq = true;
                this.m_tasks.SweepTime = true;

                // calc start and stop frequency
                double startFreq = !m_zeroSpan.Value ? m_zoomCF.Value - m_zoomSpan.Value / 2 : m_zoomCenterTime.Value - m_zoomTime.Value / 2;
                // Outside zero span the range is center plus or minus half the span: center 1 GHz
                // and span 100 MHz give 950 MHz to 1.05 GHz. In zero span the same formula uses
                // zoom center time and zoom time, so center 5 ms and time 2 ms give 4 ms to 6 ms,
                // stored in the same start and stop fields.
                double stopFreq = !m_zeroSpan.Value ? m_zoomCF.Value + m_zoomSpan.Value / 2 : m_zoomCenterTime.Value + m_zoomTime.Value / 2;

                // Every trace receives the same range as the display axis, so traces and axis stay
                // aligned after a zoom change.
                this.m_display.StopFreq = stopFreq;
                this.m_display.StartFreq = startFreq;

                for (int i = 0; i < this.m_display.Traces.Count; i++)
                {
                    this.m_display.Traces[i].StopFreq = stopFreq;
                    this.m_display.Traces[i].StartFreq = startFreq;
                }

                m_display.RefreshAnnotation = true;
            };
            SafeExecute(del);
        }

        protected virtual void OnFreqOffsetChanged(object sender, EventArgs arg)
        {
            // Passes the method itself to SafeExecute, so the whole offset update runs inside the
            // display invoke.
            this.SafeExecute(this.UpdateFrequencyOffsetAnnotation);
        }

        private void UpdateFrequencyOffsetAnnotation()
        {
            // The text is "Freq Offset " followed by the parameter's formatted value. The offset
            // shows only when it is nonzero and frequency annotation is on or has no parameter: an
            // offset of 0 Hz is hidden in every case, and 10 MHz is hidden while frequency
            // annotation is off.
            m_display.Annotation.XAxis.FreqOffset.Value = m_freqOffset.Value;
            m_display.Annotation.XAxis.FreqOffset.UseExternalFormat = true;
            m_display.Annotation.XAxis.FreqOffset.FormatedString =
                string.Format("{0} {1}", "Freq Offset", m_freqOffset.FormattedValue);
            m_display.UpdateConfig();
            bool visible = (null == m_freqAnnotState || m_freqAnnotState.Value)
                            && !(m_freqOffset.Value == 0);
            m_display.Annotation.XAxis.FreqOffset.Visible = visible;
            RefreshAnnot();
        }

        /// <summary>
        /// Turns Log Freq View On / Off
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnXScaleTypeChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // In zero span the change is ignored, including the annotation update, and the
                // axis stays linear as OnZeroSpanChanged left it. Otherwise Log selects a
                // logarithmic axis and every other value a linear one, and the x annotation is
                // rebuilt.
                XAxisScale value = (XAxisScale)m_xScaleType.Value;
                if (m_zeroSpan.Value) return;
                if (value == XAxisScale.Log)
                    m_display.XScale = ScaleType.Log;
                else
                    m_display.XScale = ScaleType.Linear;

                // changing x-axis creates wierd display; showing same frequency in both cf and span field.
                // probably due to the x-annotation not updating, so the change of
                // center span mode handler is called
                OnXAnnotationChange(sender, e);
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Turns Log Freq View On / Off
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnZeroSpanChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Zero span forces a linear axis; leaving zero span restores the scale chosen by
                // the X axis scale parameter, using the same mapping as OnXScaleTypeChanged.
                if (m_zeroSpan.Value)
                {
                    this.m_display.XScale = ScaleType.Linear;
                }
                else
                {
                    XAxisScale value = (XAxisScale)m_xScaleType.Value;
                    if (value == XAxisScale.Log)
                        m_display.XScale = ScaleType.Log;
                    else
                        m_display.XScale = ScaleType.Linear;
                }
                // changing x-axis creates wierd display; showing same frequency in both cf and span field.
                // probably due to the x-annotation not updating, so the change of
                // center span mode handler is called
                OnXAnnotationChange(sender, e);
            };
            SafeExecute(del);
        }
 
        /// <summary>
        /// Updates the Attenuation annotations
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnTotalAttenChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Only sets the display's attenuation; no annotation refresh is requested here.
                m_display.Attenuation = m_totalAtten.Value;
            };
            SafeExecute(del);
        }
        
        /// <summary>
        /// Reference Offset
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnRefOffsetChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // A zero offset hides the reference offset annotation; any other value, positive
                // or negative, shows it.
                m_display.RefOffset.Value = m_refOffset.Value;
                if (m_display.RefOffset.Value == 0)
                {
                    m_display.RefOffset.Visible = false;
                }
                else
                {
                    m_display.RefOffset.Visible = true;
                }
                RefreshAnnot();
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Mechanical Attenuation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnMechAttenChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The value is copied as is and the annotation refreshed; visibility of the
                // mechanical attenuation label is not changed here.
                m_display.MechAtten.Value = m_mechAtten.Value;
                RefreshAnnot();
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Electronic Attenuation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void OnElecAttenChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.ElecAtten.Value = m_elecAtten.Value;
                RefreshAnnot();
            };
            SafeExecute(del);
        }
    
        /// <summary>
        /// Updates the sweep time annotation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void OnSweepTimeChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // Only flags the task; the text itself is built later by RepaintHandler through
                // FormatSweepTime.
                this.m_tasks.SweepTime = true;
                RefreshAnnot();
            };
            SafeExecute(del);
        }

        protected void OnXAxisRelativeChanged(object sender, EventArgs arg)
        {
            // Runs directly, not through SafeExecute. The trigger time line shows only when the x
            // axis is relative to the trigger, and the sweep time task is flagged because
            // FormatSweepTime then starts the zero span axis at the trigger delay.
            bool visible = m_xRelativeToTrigger.Value;
            this.m_display.TrigTimeLine.Visible = visible;
            OnSweepTimeChanged(sender, arg);
        }

        /// <summary>
        /// Updates the measurement points for sweep time
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void OnPointsChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // The display's point count follows whichever points parameter
                // InitializeDataObjects chose for this adapter type.
                m_display.NumPoints= m_points.Value;
            };
            SafeExecute(del);
        }

        private void OnVirtualMeasChanged(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // Reformats the sweep time at once, since switching to or from RtPvt changes which
                // sweep time FormatSweepTime shows.
                this.FormatSweepTime(sender, arg);
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Updates the trace type
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TraceTypeChanged(object sender, EventArgs e)
        {
            // A trace type change only needs the trace data redrawn; no label or annotation
            // changes.
            MethodInvoker del = RefreshData;
            this.SafeExecute(del);
        }

        /// <summary>
        /// Updates the trace freeze state
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TraceUpdateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // FindIndex maps the changed element back to its trace. Update off puts the trace
                // into view mode, update on takes it out of view mode.
                int index = this.m_traceUpdate.FindIndex(sender);
                this.m_display.Traces[index].ViewMode = !this.m_traceUpdate[index].Value;
                RefreshData();
            };

            this.m_display.SafeBeginInvoke(del);
        }

        /// <summary>
        /// Updates the trace on/off state
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TraceDisplayChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The trace's on state copies the display parameter of the same index directly.
                int index = this.m_traceDisplay.FindIndex(sender);
                this.m_display.Traces[index].On = this.m_traceDisplay[index].Value;
                this.RefreshData();
            };

            this.SafeExecute(del);
        }

        /// <summary>
        /// Updates the selected trace
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        public void SelectTraceNumChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The selected trace number is copied as is; the display decides how it is shown.
                this.m_display.SelectedTrace = m_selectTrace.Value;
                RefreshData();
            };
            this.SafeExecute(del);
        }

        /// <summary>
        /// Calculate the span and center or using start and stop.
        /// </summary>
        /// <remarks>
        /// Will handle any overridden freq formatting specifics in resources.
        /// </remarks>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected virtual void OnXAnnotationChange(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Center/span mode decides which pair X1 and X2 show, and FormatFreqAnnot (or an
                // override) rebuilds their text. Setting m_xAnnotChanged makes the next repaint
                // call UpdateConfig once.
                m_display.Annotation.UseCF = m_centerSpanMode.Value;
                UpdateFrequencyAnnotationVisibility();
                FormatFreqAnnot();
                m_xAnnotChanged = true;
                RefreshAnnot();
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Updates if averaging is used on trace type change
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        public void DetectorChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Recomputes the label of the trace whose detector changed, from its detector, the
                // shared average type and its trace math.
                int index = this.m_detector.FindIndex(sender);
                Detector det = (Detector)m_detector[index].Value;
                IEnumParameter avg = m_state.SafeGet<IEnumParameter>("Average Type");
                AverageType averType = (AverageType)avg.Value;
                IEnumParameterArray mathFormula = m_state.SafeGet<IEnumParameterArray>("TraceMathType");
                TraceMathMode MathFormula = (TraceMathMode)mathFormula[index].Value;
                m_display.Traces[index].Label.Name = DisplayUtils.DetectorAnnotation(det, averType, MathFormula);
            };
            SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off all annotations
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void SystemAnnotStateChange(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // With system annotation off, all annotation and every trace label are hidden
                    // and the handler stops. With it on, the screen and trace annotation states
                    // are reapplied, since both handlers do nothing while system annotation is
                    // off.
                    if (!m_systemAnnotState.Value)
                    {
                        m_display.AnnotationOn = false;

                        for (int i = 0; i < m_display.Traces.Count; i++)
                        {
                            this.m_display.Traces[i].Label.Visible = false;
                        }
                        m_display.RefreshAnnotation = true;
                        return;
                    }

                    ScreenAnnotStateChanged(this, null);
                    TraceAnnotStateChanged(this, null);
                };
            SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off screen annotations
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void ScreenAnnotStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // Screen annotation is applied only while system annotation is on; the same
                    // value drives both the annotation switch and the screen annotation state.
                    if (m_systemAnnotState.Value)
                    {
                        m_display.AnnotationOn = m_screenAnnotState.Value;
                        m_display.ScreenAnnotState = m_screenAnnotState.Value;
                        m_display.RefreshAnnotation = true;
                    }
                };
            SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off trace annotation
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TraceAnnotStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate 
                { 
                    // Trace labels follow the trace annotation state only while system annotation
                    // is on; every trace label is set to the same visibility.
                    if (m_systemAnnotState.Value)
                    {
                        for (int i = 0; i < m_display.Traces.Count; i++)
                        {
                            this.m_display.Traces[i].Label.Visible = m_traceAnnotState.Value;
                        }
                        RefreshData();
                    }
                };
            
            SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off graticule
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void GraticuleStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                { 
                    // The graticule follows the parameter directly and the annotation is redrawn.
                    m_display.GraticuleOn = m_graticuleState.Value;
                    m_display.RefreshAnnotation = true;
                };
            
            SafeExecute(del);
        }

        /// <summary>
        /// Updates the visibility of the dirty marker
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        public void DirtyMarkerValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate 
                {
                    // The dirty marker's visibility follows the parameter and the trace data is
                    // redrawn.
                    m_display.DirtyMarker.Visible = m_dirtyMarker.Value;
                    RefreshData();
                };
            this.SafeExecute(del);
        }

        /// <summary>
        /// Updates display for average type
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        public void AverTypeChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // The new average type relabels only traces with no trace math and an average
                    // detector. For example, trace 1 with an average detector and math NotUsed is
                    // relabeled, while a trace with any other detector or with math keeps its
                    // label.
                    AverageType averType = (AverageType)m_averType.Value;
                    IEnumParameterArray det = m_state.SafeGet<IEnumParameterArray>("Detector");
                    IEnumParameterArray mathFormula = m_state.SafeGet<IEnumParameterArray>("TraceMathType");

                    // Only update for trace objects that are 
                    // set to use averaging
                    for (int i = 0; i < det.Size; i++)
                    {
                        // Average type only changes the label of traces with no trace math and an
                        // average detector. Other traces keep their labels.
                        if ((TraceMathMode)mathFormula[i].Value == TraceMathMode.NotUsed)
                        {
                            Detector dType = (Detector)det[i].Value;
                            if (dType == Detector.Average)
                            {
                                TraceMathMode MathFormula = (TraceMathMode)mathFormula[i].Value;
                                this.m_display.Traces[i].Label.Name =
                                    DisplayUtils.DetectorAnnotation(dType, averType, MathFormula);
                            }
                        }
                    }
                };
            this.SafeExecute(del);
        }

        /// <summary>
        /// Updates trace annotation on math change
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void TraceMathChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // Recomputes the label of the trace whose math changed, using its detector and
                    // the shared average type.
                    int index = this.m_traceMath.FindIndex(sender);
                    TraceMathMode MathFormula = (TraceMathMode)m_traceMath[index].Value;
                    IEnumParameterArray det = m_state.SafeGet<IEnumParameterArray>("Detector");
                    Detector dType = (Detector)det[index].Value;
                    IEnumParameter avg = m_state.SafeGet<IEnumParameter>("Average Type");
                    AverageType averType = (AverageType)avg.Value;
                    m_display.Traces[index].Label.Name = DisplayUtils.DetectorAnnotation(dType, averType, MathFormula);
                };
            SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off the peak threshold line
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void PkThresStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // Threshold off hides both the threshold line and the excursion band.
                    // Threshold on shows the band only if excursion is on, then repositions and
                    // relabels the threshold through PkThresholdChanged.
                    m_display.PkThreshLine.Visible = m_thresholdState.Value;
                    
                    if (!m_display.PkThreshLine.Visible)
                        m_display.PeakExcDisplay.Visible = false;
                    else
                    {
                        if (m_pkExcState.Value)
                            m_display.PeakExcDisplay.Visible = true;
                            
                        this.PkThresholdChanged(this, null);
                    }

                    m_display.RefreshAnnotation = true;
                };
            SafeExecute(del);
        }
        
        /// <summary>
        /// Peak threshold
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void PkThresholdChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // Don't do anything if the line is not visible
                    if (!m_display.PkThreshLine.Visible)
                        return;

                    // The reference unit is set to the current Y unit before formatting. Linear
                    // units format with A4 and the unit appended directly; log units use two
                    // decimals and a space. The line value goes through DisplayConvertY, the label
                    // takes the formatted threshold, and the excursion band is recomputed because
                    // its bottom edge is the threshold.
                    m_display.YRef.UnitType = m_display.YUnitConversion.CurrentUnit;

                    if (m_display.YUnitConversion.IsLinUnit(m_display.YUnitConversion.CurrentUnit))
                        m_pkThreshold.FormatString = "{0:A4}" + m_display.YRef.Unit;
                    else
                        m_pkThreshold.FormatString = "{0:F2} " + m_display.YRef.Unit;

                    m_display.PkThreshLine.Value = DisplayConvertY.Perform(this.m_display,  m_state, m_pkThreshold.Value);
                    
                    m_display.PkThreshLine.Label.FormatedString = m_pkThreshold.FormattedValue;

                    this.PkExcursionChanged(sender, e);

                    // If the threshold line is on, refresh annotation
                    if (m_display.PkThreshLine.Visible)
                        m_display.RefreshAnnotation = true;        
                };
            SafeExecute(del);
        }
        
        /// <summary>
        /// Peak excursion
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void PkExcursionChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    if (m_pkExc == null)
                        return;             
                    
                    // The band spans from the threshold up to threshold plus excursion: threshold
                    // -60 and excursion 6 give a bottom edge at -60 and a top edge at -54 before
                    // DisplayConvertY maps them. The label shows the formatted excursion.
                    m_display.PeakExcDisplay.TopY = 
                        DisplayConvertY.Perform(this.m_display,  m_state,
                                m_pkThreshold.Value + m_pkExc.Value);
                    
                    m_display.PeakExcDisplay.BottomwY = 
                        DisplayConvertY.Perform(this.m_display,  m_state, 
                                m_pkThreshold.Value);
                    
                    m_display.PeakExcDisplay.Label.FormatedString = m_pkExc.FormattedValue;

                    if (m_display.PeakExcDisplay.Visible)
                        m_display.RefreshAnnotation = true;
                };
            SafeExecute(del);
        }
        
        /// <summary>
        /// Turn on/off peak exursion
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        protected void PkExcStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
                {
                    // Turning excursion off always hides the band; turning it on shows the band
                    // only when the threshold line state is on. If threshold is turned on later,
                    // PkThresStateChanged shows the band.
                    if (!m_pkExcState.Value)
                        m_display.PeakExcDisplay.Visible = false;
                    else
                    {
                        // Display the Peak Excursion line only if the 
                        // Threshold line is ON
                        if (m_thresholdState.Value)
                            m_display.PeakExcDisplay.Visible = true;
                    }

             m_display.RefreshAnnotation = true;
                };
            SafeExecute(del);
        }

        /// <summary>
        /// Update the display y units for the "Y Axis Unit" Parameter
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        private void OnYUnitChanged(object sender, EventArgs e)
        {
            // Runs directly, not through SafeExecute. After YDisplayUnit.Update sets the display
            // unit, every horizontal display line gets a format with the new unit: linear units
            // use "{0:A4} " and log units "{0:F2} " followed by the unit.
            YDisplayUnit.Update(m_display, this.m_yUnit);

            // Update the displayed lines
            string formatString;
            if (m_display.YUnitConversion.IsLinUnit(m_display.YUnitConversion.CurrentUnit))
                formatString = "{0:A4} " + m_display.YRef.Unit;
            else
                formatString = "{0:F2} " + m_display.YRef.Unit;

            for (int i = 0; i < this.m_dLinesArray.Size; i++)
                this.m_dLinesArray[i].FormatString = formatString;

            // positions the trigger threshold line and its label
            TriggerLevelChanged(this, null);

            // -draws the peak threshold line using specified accuracy and updates its label.
            // - also updates the peak exc value.
            if (m_pkThreshold != null)
                PkThresholdChanged(this, null);
        }

        /// <summary>
        /// Repaint Sweep name label, which combines value and units.
        /// </summary>
        /// <remarks>
        /// Virtual to enable outside assemblies to handle.
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        protected virtual void RepaintSweepName(object sender, EventArgs arg)
        {
            MethodInvoker del = delegate
            {
                // Missing parameters fall back to defaults: no sweep time auto or sweep type auto
                // parameter counts as auto, no zero span parameter counts as off, and no sweep
                // type counts as Swept.
                bool isAutoSweep = m_sweepTimeAuto == null || m_sweepTimeAuto.Value;
                bool isZeroSpan = m_zeroSpan != null && m_zeroSpan.Value;
                AcquisitionTech sweepType = m_sweepType != null ? m_sweepType.Value : AcquisitionTech.Swept;
                bool sweepTypeAuto = m_sweepTypeAuto == null || m_sweepTypeAuto.Value;
                string sweepText;
                // Gate view forces the Swept type and the gate view text; otherwise TraceZoom uses
                // a fixed zoom text and every other view the sweep text from resources.
                if (m_gateViewState.Value)
                {
                    sweepType = AcquisitionTech.Swept;
                    sweepText = m_strGateViewSweep;
                }
                else
                {
                    if (this.m_adapterType == GpsaViewType.TraceZoom)
                    {
                        sweepText =  "Zoom Sweep";
                    }
                    else
                    {
                        sweepText = m_strSweep;
                    }                   
                }
                bool isRealtimeSwept = sweepType == AcquisitionTech.RealtimeSwept;
                string newSweepName;
                // Realtime swept replaces the whole name with acquisition time text, with a
                // stepped prefix when swept density is active. m_sweptRealtime is read here
                // without a null check, so that parameter must exist whenever the sweep type can
                // be RealtimeSwept.
                if (isRealtimeSwept)
                {
                    bool isSteppedSweep = this.m_sweptRealtime.Value;
                    newSweepName = isSteppedSweep ? "(Stepped) Acq Time" : "Acq Time";
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    // A leading "#" marks a manual sweep time, except for FFT or zero span. A
                    // manual sweep type outside zero span adds "(#" plus the swept or FFT text and
                    // ")"; an FFT sweep with auto type or in zero span adds the FFT text in plain
                    // brackets. Manual time, auto type, Swept and non-zero span give "#" plus
                    // sweep text plus a space.
                    if (!isAutoSweep && sweepType != AcquisitionTech.Fft && !isZeroSpan)
                    {
                        sb.Append("#");                       
                    }
                    sb.Append(sweepText);
                    sb.Append(" ");
                    if (!sweepTypeAuto && !isZeroSpan)
                    {
                        sb.Append("(#");
                        if (sweepType == AcquisitionTech.Swept)
                        {
                            sb.Append(m_strSwp);
                        }
                        else if (sweepType == AcquisitionTech.Fft) 
                        {
                            sb.Append(m_strFft);
                        }
                        sb.Append(")");
                    }
                    //Non Zero-Span FFT Sweep
                    else if(sweepType== AcquisitionTech.Fft)
                    {
                        sb.Append("(");
                        sb.Append(m_strFft);
                        sb.Append(")");
                    }
                    newSweepName = sb.ToString();
                }

                // Only the label name is set here; the value text comes from FormatSweepTime
                // through the flagged task.
                this.m_display.Annotation.XAxis.SweepTime.Name = newSweepName;
                m_tasks.SweepTime = true;
                RefreshAnnot();
            };

            SafeExecute(del);
        }


        /// <summary>
        /// Changed to make sure vertical(time/freq) display lines are shown only if zero/non-zero span
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZerSpanForDisplayLinesValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                //Initialize Vertical Display Lines to false
                this.m_display.ExtraVDisplayLines[0].Visible = false;
                // The first two lines of each family are hidden first; then only the controller
                // for the new span mode runs and sets each of its lines from its state, while the
                // other family stays hidden.
                this.m_display.ExtraVDisplayLines[1].Visible = false;
                this.m_display.ExtraVZeroSpanDisplayLines[0].Visible = false;
                this.m_display.ExtraVZeroSpanDisplayLines[1].Visible = false;

                //For Non Zero Span
                if (!m_zeroSpan.Value)
                {
                    FrequencyLinesController(sender, e);
                }
                else//if Zero-span
                {
                    TimeLinesController(sender, e);
                }

                // The Pnoise lines are hidden in zero span and reapplied from their states
                // otherwise.
                On_PnoiseEvent();

            };
            SafeExecute(del);

        }

        /// <summary>
        /// Used form showing Trigger lines; Function also sets the good state display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewType_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The view type work runs under the data object lock, so no other code holding the
                // same lock runs while the state values below are read.
                lock (Keysight.SA.Data.DataObject.SyncRoot)
                {


                    GpsaViewType newViewType = (GpsaViewType)m_viewType.Value;

                    // Spectrogram views show the correction reference line; the color bar is left
                    // to the spectrogram, which shows it with the screen annotation.
                    if (newViewType == GpsaViewType.SgramFreq || newViewType == GpsaViewType.SgramAmpl)
                    {
                        // The mechanism to configure amplitude limit line calibration is required;
                        // simulate it now;the refresh affected lines and labels
                        var refLevel = m_state.SafeGet<IAmplitudeParameter>("ReferenceLevel").Value;
                        var scalePerDiv = m_state.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv").Value;
                        // The line sits five divisions below the reference level and is truncated
                        // toward zero by the int cast: reference -10.4 and 2 per division give
                        // -20.4, stored as -20.
                        m_display.CorrectionRefLine.Value = (int)(refLevel - 5 * scalePerDiv);
                        m_display.CorrectionRefLine.Visible = true;  
                    }
                    else if (newViewType == GpsaViewType.Intensity)
                    {
                        // Intensity only turns the color bar on and returns, leaving the mask,
                        // mask trigger and correction line as they were.
                        m_display.DrawSpectrogramColorBar = true;
                        return;
                    }
                    else if (newViewType == GpsaViewType.LimitTest)
                    {
                        // The graphical mask editor is kept when coming from Pulse or
                        // SpectrumByTrace; from any other previous view the mask control starts
                        // numerical. In both cases the mask is drawn, armed as a trigger and its
                        // data resent.
                        GpsaViewType oldViewType = (GpsaViewType)m_viewType.PreviousValue;
                        if (oldViewType == GpsaViewType.Pulse || oldViewType == GpsaViewType.SpectrumByTrace)
                        {
                            // only call for triggerd view types
                            m_display.SpectralMask.FmtGraphControl = FmtGraphicalControl.Graphical;
                        }
                        else
                        {
                            m_display.SpectralMask.FmtGraphControl = FmtGraphicalControl.Numerical;
                        }
                        m_display.SpectralMask.MaskState = true;
                        m_display.SpectralMask.MaskTrigger = true;
                        MaskFreqAmplValues_ValueChanged(this, null);
                    }
                    else if (newViewType == GpsaViewType.Pulse || newViewType == GpsaViewType.SpectrumByTrace)
                    {
                        // Leaving a mask view turns mask drawing off; the mask trigger stays armed
                        // only while the trigger source is LimitTestFail, matching
                        // TriggerSourceChanged.
                        m_display.SpectralMask.FmtGraphControl = FmtGraphicalControl.Graphical;
                        m_display.DrawSpectrogramColorBar = false;
                        m_display.CorrectionRefLine.Visible = false;
                        m_display.SpectralMask.MaskState = false;
                        if (!(m_trigSource.Value.Equals(TriggerSource.LimitTestFail)))
                        {
                            m_display.SpectralMask.MaskTrigger = false;
                        }
                    }
                    else if (newViewType == GpsaViewType.Sweep)
                    {
                        m_display.SpectralMask.FmtGraphControl = FmtGraphicalControl.Numerical;
                        m_display.DrawSpectrogramColorBar = false;
                        m_display.CorrectionRefLine.Visible = false;
                        m_display.SpectralMask.MaskState = false;
                        if (!(m_trigSource.Value.Equals(TriggerSource.LimitTestFail)))
                        {
                            m_display.SpectralMask.MaskTrigger = false;
                        }
                    }
                    else
                    {
                        m_display.DrawSpectrogramColorBar = false;
                        m_display.CorrectionRefLine.Visible = false;
                        m_display.SpectralMask.MaskState = false;
                        if (!(m_trigSource.Value.Equals(TriggerSource.LimitTestFail)))
                        {
                            m_display.SpectralMask.MaskTrigger = false;
                        }
                    }
                }
            };
            this.SafeExecute(del);
        }

        /// <summary>
        /// Turn on/off the DRI trace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDriStateChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The DRI trace switch follows the parameter directly.
                m_display.DRITrace = m_driState.Value;                
            };
            SafeExecute(del);
        }

        private void AmpcorTableEditorState_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The editor control is looked up in the state on every call. If its edit list is
                // not loaded yet, this handler subscribes itself to SourceLoaded and returns, so
                // it runs again once the list exists.
                TableEditorControl availableData = (TableEditorControl)m_state["AmpcorTableEditorControl"];
                //Get the parameter updated from the AmpcorTableEditorControl
                m_AmpcorEditParameter = availableData.EditParameter;

                if (m_AmpcorEditParameter == null)
                {
                    // Event is raised and handled when Wasp user configures measurement via scripting
                    availableData.SourceLoaded += new EventHandler(this.AmpcorTableEditorState_ValueChanged);
                    return;
                }

                // Subscribes to each edit value while the editor is on and unsubscribes while it
                // is off. Removing a newly created delegate works because delegates compare equal
                // when they have the same target and method.
                for (int i = 0; i < m_AmpcorEditParameter.Count; i++)
                {
                    if (m_AmpcorTableEditorState.Value)
                    {
                        m_AmpcorEditParameter[i].ValueChanged += new System.EventHandler(this.AmpcorEditParameter_ValueChanged);
                    }
                    else
                    {
                        m_AmpcorEditParameter[i].ValueChanged -= new System.EventHandler(this.AmpcorEditParameter_ValueChanged);
                    }
                }
                //Update the arrow position when state changed. (Quasar-4973)
                AmpcorEditParameter_ValueChanged(null, null);
                // Editing mode and the on state of the trace at AmpcorTraceIndex both follow the
                // editor state, so that trace shows only while editing.
                m_display.EditAmpcor = m_AmpcorTableEditorState.Value;

                m_display.Traces[this.m_display.AmpcorTraceIndex].On = m_AmpcorTableEditorState.Value;
            };
            SafeExecute(del);
        }

        private void AmpcorEditParameter_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {

                // The first two edit values are taken as the x and y of the edit position; lists
                // with fewer than two entries leave the position unchanged.
                if (m_AmpcorEditParameter.Count > 1)
                {
                    m_display.EditXY(m_AmpcorEditParameter[0].Value, m_AmpcorEditParameter[1].Value);
                }
            };
            SafeExecute(del);
        }
        private void MPAdapterAmpcorTableEditorState_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Works like the ampcor editor handler, but with its own editor control key, its
                // own edit list and its own editor state.
                TableEditorControl availableData = (TableEditorControl)m_state["MPAAmpcorTableEditorControl"];
                //Get the parameter updated from the AmpcorTableEditorControl
                m_MPAdapterAmpcorEditParameter = availableData.EditParameter;

                if (m_MPAdapterAmpcorEditParameter == null)
                {
                    // Event is raised and handled when Wasp user configures measurement via scripting
                    availableData.SourceLoaded += new EventHandler(this.MPAdapterAmpcorTableEditorState_ValueChanged);
                    return;
                }

                for (int i = 0; i < m_MPAdapterAmpcorEditParameter.Count; i++)
                {
                    if (m_MPAdapterAmpcorTableEditorState.Value)
                    {
                        m_MPAdapterAmpcorEditParameter[i].ValueChanged += new System.EventHandler(this.MPAdapterAmpcorEditParameter_ValueChanged);
                    }
                    else
                    {
                        m_MPAdapterAmpcorEditParameter[i].ValueChanged -= new System.EventHandler(this.MPAdapterAmpcorEditParameter_ValueChanged);
                    }
                }
                //Update the arrow position when state changed. (Quasar-4973)
                MPAdapterAmpcorEditParameter_ValueChanged(null, null);
                m_display.EditAmpcor = m_MPAdapterAmpcorTableEditorState.Value;

                //M1 trace is fixed to index 18
                m_display.Traces[18].On = m_MPAdapterAmpcorTableEditorState.Value;
            };
            SafeExecute(del);
        }
        private void MPAdapterAmpcorEditParameter_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                 // Uses the first two edit values as x and y without checking the count, so the
                 // list must hold at least two entries here.
                 m_display.EditXY(m_MPAdapterAmpcorEditParameter[0].Value, m_MPAdapterAmpcorEditParameter[1].Value);
            };
            SafeExecute(del);
        }
        private void LLTableEditorState_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The limit editor raises one EditValueChanged event on the control rather than
                // per-parameter events, so the subscription is made on the control itself.
                TableEditorControl limitData = (TableEditorControl)m_state["LimitTableEditorControl"];

                if (m_LLTableEditorState.Value)
                {
                    limitData.EditValueChanged += new System.EventHandler(this.LLEditParameter_ValueChanged);
                }
                else
                {
                    limitData.EditValueChanged -= new System.EventHandler(this.LLEditParameter_ValueChanged);
                }

                //Update the arrow position when state changed. (Quasar-4974)
                LLEditParameter_ValueChanged(null, null);
                m_display.EditLimit = m_LLTableEditorState.Value;
            };
            SafeExecute(del);
        }
        private void LLEditParameter_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                #region <Limits>

                //Get the parameter updated from the LimitTableEditorControl
                TableEditorControl limitData = (TableEditorControl)m_state["LimitTableEditorControl"];
                List<INumericParameter> editParameters = limitData.EditParameter;

                if (editParameters == null)
                {
                    return;
                }

                // SelectedLimit is 1-based, so limit 1 reads offset index 0. The offset is added
                // to the edited y: y -30 with offset 5 puts the edit position at y -25.
                int selIndex = m_state.SafeGet<IIntParameter>("SelectedLimit").Value - 1;
                double offset = m_state.SafeGet<IRelativeAmplitudeParameterArray>("LimitYOffset")[selIndex].Value;
                m_display.EditXY(editParameters[0].Value, editParameters[1].Value + offset);

                #endregion
            };
            SafeExecute(del);
        }


        #endregion

        #region Helper Methods

        ///<summary>Tasks to be checked for and updated on the repaint event</summary>
        protected UpdateTasks m_tasks;
        /// <summary>
        /// Holder for tasks to be checked for.
        /// </summary>
        protected class UpdateTasks
        {
            /// <summary>
            /// Startfreq state
            /// </summary>
            public bool StartFreq;
            /// <summary>
            /// Stopfreq state
            /// </summary>
            public bool StopFreq;
            /// <summary>
            /// Sweeptime state
            /// </summary>
            public bool SweepTime;

            /// <summary>
            /// Holds tasks to be updated on repaint events
            /// </summary>
            public UpdateTasks()
            {
                // A new instance starts with every task flag false, so nothing is formatted on
                // repaint until a handler sets a flag.
                this.Clear();
            }
            /// <summary>
            /// Reset task states
            /// </summary>
            public void Clear()
            {
                // Called to reset every flag at once; RepaintHandler instead clears each flag
                // after its own formatting.
                StartFreq = false;
                StopFreq = false;
                SweepTime = false;
            }
        }

        #endregion

        #region overrides

        private void RepaintHandler(object sender, EventArgs e)
        {
            // make sure we have had a chance at initialization
            // (go/gto renaissance)
            if (m_needInitialUpdate)
            {
                // Cleared before the sync so the full SyncInitialState runs once per ConnectEvents
                // rather than on every repaint.
                this.m_needInitialUpdate = false;
                this.SyncInitialState();
            }

            // used to group/optimize amount of work done with x axis changes.
            if (this.m_xAnnotChanged)
            {
                // do reset _after_ work is done in case property-getters are slow and UpdateConfig uses them
                // to avoid loss of an update if say hardware interupts.
                this.m_xAnnotChanged = false;
                // UpdateConfig runs at most once per repaint, however many x annotation changes
                // came in since the last repaint.
                this.m_display.UpdateConfig();
            }

            // Start and stop formatting both recompute span and center from the current
            // parameters, so when both flags are set the text is built twice with the same result.
            if (this.m_tasks.StartFreq)
            {
                // Brings back a value to the center span, eventhough CS was not changed
                FormatStartFreq(sender, e);
                this.m_tasks.StartFreq = false;
            }

            if (this.m_tasks.StopFreq)
            {
                // Brings back a value to the center span, eventhough CS was not changed
                FormatStopFreq(sender, e);
                this.m_tasks.StopFreq = false;
            }

            if (this.m_tasks.SweepTime)
            {
                // Builds the sweep time value and text from the current sweep parameters and
                // clears the flag.
                this.FormatSweepTime(sender, e);
                this.m_tasks.SweepTime = false;
            }
        }

        #endregion

        #region <Fmt>

        private void MaskFreqAmplValues_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Index 0 is the upper mask and index 1 the lower mask. Data reaches the display
                // only when each mask has as many amplitudes as frequencies and no write-back is
                // in progress: four upper frequencies with three amplitudes leave the display
                // unchanged.
                double[] upperFreqValues = (double[])this.m_fmtAbsFreqValues[0].Value.ToArray();
                double[] upperAmplValues = (double[])this.m_fmtAbsAmplValues[0].Value.ToArray();
                double[] lowerFreqValues = (double[])this.m_fmtAbsFreqValues[1].Value.ToArray();
                double[] lowerAmplValues = (double[])this.m_fmtAbsAmplValues[1].Value.ToArray();

                if (upperFreqValues.Length == upperAmplValues.Length && lowerFreqValues.Length == lowerAmplValues.Length && !m_updatingMaskValues)
                {
                    m_display.SpectralMask.UpdateMaskData(upperFreqValues, upperAmplValues, lowerFreqValues, lowerAmplValues);
                    m_display.RefreshData = true;
                }
            };

            SafeExecute(del);
        }

        private void MaskType_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate 
            {
                // The mask type value is cast to FmtMaskType and copied to the display.
                m_display.SpectralMask.MaskType = (FmtMaskType)this.m_fmtMaskType.Value;
            };

            SafeExecute(del);
        }

        private void TriggerMask_ValueChanged(object sender, EventArgs e)
        {            
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.TriggerMask = (FmtTriggerMask)this.m_fmtTriggerMask.Value;
            };

            SafeExecute(del);
        }

        private void MaskColor_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // All six color channels are copied on every call, whichever color or transparency
                // parameter raised the event.
                m_display.SpectralMask.MaskSpectralRed = this.m_fmtSpectralRed.Value;
                m_display.SpectralMask.MaskSpectralGreen = this.m_fmtSpectralGreen.Value;
                m_display.SpectralMask.MaskSpectralBlue = this.m_fmtSpectralBlue.Value;

                m_display.SpectralMask.MaskDensityRed = this.m_fmtDensityRed.Value;
                m_display.SpectralMask.MaskDensityGreen = this.m_fmtDensityGreen.Value;
                m_display.SpectralMask.MaskDensityBlue = this.m_fmtDensityBlue.Value;
            };

            SafeExecute(del);
        }

        private void MaskSpectralHue_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskSpectralHue = this.m_fmtSpectralHue.Value;
            };

            SafeExecute(del);
        }

        private void MaskSpectralEditorOpacity_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskSpectralEditorOpacity = this.m_fmtSpectralEditorOpacity.Value;
            };

            SafeExecute(del);
        }

        private void MaskSpectralOpacity_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskSpectralOpacity = this.m_fmtSpectralOpacity.Value;
            };

            SafeExecute(del);
        }

        private void MaskDensityHue_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskDensityHue = this.m_fmtDensityHue.Value;
            };

            SafeExecute(del);
        }

        private void MaskDensityEditorOpacity_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskDensityEditorOpacity = this.m_fmtDensityEditorOpacity.Value;
            };

            SafeExecute(del);
        }

        private void MaskDensityOpacity_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskDensityOpacity = this.m_fmtDensityOpacity.Value;
            };

            SafeExecute(del);
        }

        private void MaskOpacityPreview_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                m_display.SpectralMask.MaskOpacityPreview = this.m_fmtMaskOpacityPreview.Value;
            };

            SafeExecute(del);
        }

        private void Theme_ValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Passes the parameter object itself to the mask, not its current value.
                m_display.SpectralMask.Themes = this.m_themes;
            };
            SafeExecute(del);
        }
        #endregion

        #region Limit test
        /// <summary>
        /// Handle wasp state proxy replay.  The XSA state properties are accessed directly by the display.
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="e">event args</param>
        private void UpdateMaskValues(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                //update upper
                m_updatingMaskValues = true;
                // Each write wraps the display's array in a new ListValue and raises that list
                // parameter's change event; the flag set above makes
                // MaskFreqAmplValues_ValueChanged skip sending the lists to the display while it
                // is true.
                this.m_fmtAbsFreqValues[0].Value = new Keysight.Ccl.Api.UI.ListValue(
                    this.m_display.SpectralMask.UpperFreqValues);
                this.m_fmtAbsAmplValues[0].Value = new Keysight.Ccl.Api.UI.ListValue(
                    this.m_display.SpectralMask.UpperAmplValues);

                //update lower
                this.m_fmtAbsFreqValues[1].Value = new Keysight.Ccl.Api.UI.ListValue(
                    this.m_display.SpectralMask.LowerFreqValues);
                this.m_fmtAbsAmplValues[1].Value = new Keysight.Ccl.Api.UI.ListValue(
                    this.m_display.SpectralMask.LowerAmplValues);
                // Cleared only after all four lists have been written.
                m_updatingMaskValues = false;
            };

            SafeExecute(del);
        }
        #endregion

        /// <summary>
        /// Used to mimic default rule where x annotation visibility follows this parameter.
        /// Required to override existing variable in display adapter, by clearing virtual
        /// modifier.  Same names in subclass will hide variables.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Dommand arguments</param>
        private void OnFrequencyAnnotationVisibleChanged(object sender, EventArgs e)
        {
            // Updates X1 and X2 visibility, then reruns the frequency offset handler because
            // offset visibility also depends on this parameter.
            this.SafeExecute(
                delegate
                    {
                        this.UpdateFrequencyAnnotationVisibility();
                        this.OnFreqOffsetChanged(sender, e);
                    });
        }

        private void UpdateFrequencyAnnotationVisibility()
        {
            // X1 follows the parameter; X2 stays visible in center/span mode even when frequency
            // annotation is off, so the span remains shown.
            if (null == m_freqAnnotState) return; // does not apply to all adapters
            m_display.Annotation.XAxis.X1.Visible = m_freqAnnotState.Value;
            m_display.Annotation.XAxis.X2.Visible = m_centerSpanMode.Value || m_freqAnnotState.Value;
            this.RefreshAnnot();
        }

        /// <summary>
        /// Set string formats for the various cf/span Start/stop annotation setting
        /// </summary>
        protected virtual void FormatFreqAnnot()
        {
            // Center/span mode: X1 shows the center, or for a zero-span TraceZoom view the zoom
            // center time, and X2 the span prefix plus span. Start/stop mode: X1 comes from
            // GpsaGraphUtils using start and span, and X2 is the stop prefix plus stop. Center and
            // stop formats are chosen from value and span before formatting.
            if (m_centerSpanMode.Value)
            {
                if ((m_adapterType == GpsaViewType.TraceZoom) && m_zeroSpan.Value)
                {
                    m_display.Annotation.XAxis.X1.FormatedString = m_zoomCenterTime.FormattedValue;
                    m_display.Annotation.XAxis.X2.FormatedString = m_span + m_spanAnnot.FormattedValue;
                }
                else
                {
                    this.m_centerFreqAnnot.FormatString = CustomFreqFormat(this.m_centerFreqAnnot.Value, this.m_spanAnnot.Value);
                    m_display.Annotation.XAxis.X1.FormatedString = this.m_centerFreqAnnot.FormattedValue;
                    m_display.Annotation.XAxis.X2.FormatedString = m_span + this.m_spanAnnot.FormattedValue;
                }
            }
            else
            {
                this.m_stopFreqAnnot.FormatString = CustomFreqFormat(this.m_stopFreqAnnot.Value, this.m_spanAnnot.Value);
                m_display.Annotation.XAxis.X1.FormatedString = GpsaGraphUtils.GetStartFrequencyAnnotation(this.m_startFreqAnnot.Value, this.m_spanAnnot.Value);
                m_display.Annotation.XAxis.X2.FormatedString = m_stop + this.m_stopFreqAnnot.FormattedValue;
            }
        }

        private string CustomFreqFormat(double freq, double span)
        {
            // Delegates to GpsaGraphUtils, which picks the format from both the frequency and the
            // span.
            return GpsaGraphUtils.GetFrequencyFormatString(freq, span);
        }

        /// <summary>
        /// Set string values for the various cf/span Start/stop annotation setting
        /// </summary>
        protected virtual void FormatStartFreq(object sender, EventArgs arg)
        {
            if (this.m_adapterType != GpsaViewType.TraceZoom)
            {
                // Span is stop minus start and center is start plus half the span: start 10 MHz
                // and stop 30 MHz give span 20 MHz and center 20 MHz. For TraceZoom, center 1 GHz
                // and span 100 MHz give start 950 MHz, span 100 MHz and center 1 GHz.
                this.m_startFreqAnnot.Value = this.m_startFreq.Value;
                this.m_spanAnnot.Value = this.m_stopFreq.Value - this.m_startFreq.Value;
                this.m_centerFreqAnnot.Value = this.m_startFreq.Value + this.m_spanAnnot.Value / 2;
            }
            else
            {
                this.m_startFreqAnnot.Value = this.m_zoomCF.Value - this.m_zoomSpan.Value / 2;
                this.m_spanAnnot.Value = this.m_zoomSpan.Value;
                this.m_centerFreqAnnot.Value = this.m_zoomCF.Value;
            }

            // update strings
            FormatFreqAnnot();
       }

        protected virtual void FormatStopFreq(object sender, EventArgs args)
        {
            if (this.m_adapterType != GpsaViewType.TraceZoom)
            {
                // Uses the same span and center rule as FormatStartFreq, so whichever end changed,
                // both derived values are current before the strings are rebuilt. For TraceZoom
                // the stop is zoom center plus half the zoom span.
                this.m_stopFreqAnnot.Value = this.m_stopFreq.Value;
                this.m_spanAnnot.Value = this.m_stopFreq.Value - this.m_startFreq.Value;
                this.m_centerFreqAnnot.Value = this.m_startFreq.Value + this.m_spanAnnot.Value / 2;
                this.m_spanAnnot.Value = this.m_stopFreq.Value - this.m_startFreq.Value;
                this.m_centerFreqAnnot.Value = this.m_startFreq.Value + this.m_spanAnnot.Value / 2;
            }
            else
            {
                this.m_stopFreqAnnot.Value = this.m_zoomCF.Value + this.m_zoomSpan.Value/2;
                this.m_spanAnnot.Value = this.m_zoomSpan.Value;
                this.m_centerFreqAnnot.Value = this.m_zoomCF.Value;
            }

            // update strings
            FormatFreqAnnot();
        }
       

        /// <summary>
        /// Sets the sweep time text and sets string value
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">event args</param>
        protected void FormatSweepTime(object sender, EventArgs arg)
        {
            // if not yet initialized, can skip.
            if (m_sweepType == null || m_sweepTime == null)
                return;

            // Three sources: gate view uses the gate sweep time and the gate start as zero span
            // start; TraceZoom uses the zoom time and renames the label; other views use the sweep
            // time, or the PVT sweep time for the RtPvt virtual measurement when that parameter
            // exists.
            AcquisitionTech sweepType = m_sweepType.Value;

            if (m_gateViewState.Value)
            {
                sweepType = AcquisitionTech.Swept;
                m_sweepTimeAnnot.Value = m_state.SafeGet<ITimeParameter>("GateViewSweepTime").Value;
                this.m_display.ZeroSpanStartTime = m_gateViewStart.Value;
            }
            else if (this.m_adapterType == GpsaViewType.TraceZoom)
            {
                m_sweepTimeAnnot.Value = m_zoomTime.Value;
                ((SimpleTextDisplay)this.m_display.Annotation.XAxis.SweepTime).Name = "Zoom Sweep";
            }
            else
            {
                bool isRealtimeSpectrumPvt = (m_virtualMeasurement != null)
                                             && (RtsaVirtualMeas.RtPvt == (RtsaVirtualMeas)(m_virtualMeasurement.Value))
                                             && (m_pvtSweepTime != null);
                double startTime;
                // Relative to trigger, the zero span axis starts at the trigger delay: a delay of
                // 0.001 s moves the start from 0 to 0.001 s; otherwise it starts at zero.
                if (m_xRelativeToTrigger.Value)
                    startTime = m_trigDelay.Value;
                else
                    startTime = 0.0;
                // uses the calibrated value if gpsa sweep, otherwise the calculated PVT sweep.
                m_sweepTimeAnnot.Value = isRealtimeSpectrumPvt ? m_pvtSweepTime.Value : m_sweepTime.Value;
                this.m_display.ZeroSpanStartTime = startTime;

            }
            // The value goes to the display before the text is set. An FFT sweep type prefixes the
            // text with "~"; in gate view the type counts as Swept, so no prefix is added.
            m_display.SweepTime = m_sweepTimeAnnot.Value;

            

            if (sweepType == AcquisitionTech.Fft)
                m_display.Annotation.XAxis.SweepTime.FormatedString = "~" + m_sweepTimeAnnot.FormattedValue;
            else
                m_display.Annotation.XAxis.SweepTime.FormatedString = m_sweepTimeAnnot.FormattedValue;

            RefreshAnnot();
        }

        #region New EventHandlers for DLF, DLT and DLP (Plug and Paint) - Display Lines 

        private void PnoiseHorzValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The amplitude goes through DisplayConvertY before it positions the horizontal
                // line, then visibility and labels are reapplied.
                m_display.PnoiseHorzDisplayLine.Value = DisplayConvertY.Perform(this.m_display, m_state, this.m_pnoiseHorzLine.Value);
                On_PnoiseEvent();
            };
            SafeExecute(del);
        }

        private void PnoiseVertValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // The frequency is passed unconverted, unlike the horizontal amplitude line.
                m_display.PnoiseVertDisplayLine.Value = this.m_pnoiseVertLine.Value;
                On_PnoiseEvent();
            };
            SafeExecute(del);
        }

        private void On_PnoiseEvent()
        {
            // In zero span both lines are hidden without touching their stored states. Otherwise
            // state element 0 drives the horizontal line and element 1 the vertical one; a line
            // that is on gets a label built from its raw value with ToString, such as "PHN -50dBm"
            // or "F 1000000Hz".
            if (m_zeroSpan.Value)
            {
                m_display.PnoiseHorzDisplayLine.Visible = false;
                m_display.PnoiseVertDisplayLine.Visible = false;
            }
            else
            {
                if (m_pnoiseLinesStateArray[0].Value)
                {
                    m_display.PnoiseHorzDisplayLine.Label.UseExternalFormat = true;
                    m_display.PnoiseHorzDisplayLine.Label.FormatedString = "PHN " + (m_pnoiseHorzLine.Value).ToString() + "dBm";
                    m_display.PnoiseHorzDisplayLine.Visible = true;
                    m_display.PnoiseHorzVertDisplayLinesStates[0] = true;
                    m_display.RefreshAnnotation = true;
                }
                else
                {
                    m_display.PnoiseHorzDisplayLine.Visible = false;
                    m_display.PnoiseHorzVertDisplayLinesStates[0] = false;
                }

                if (m_pnoiseLinesStateArray[1].Value)
                {
                    m_display.PnoiseVertDisplayLine.Label.UseExternalFormat = true;
                    m_display.PnoiseVertDisplayLine.Label.FormatedString = "F " + (m_pnoiseVertLine.Value).ToString() + "Hz";
                    m_display.PnoiseVertDisplayLine.Visible = true;
                    m_display.PnoiseHorzVertDisplayLinesStates[1] = true;
                    m_display.RefreshAnnotation = true;
                }
                else
                {
                    m_display.PnoiseVertDisplayLine.Visible = false;
                    m_display.PnoiseHorzVertDisplayLinesStates[1] = false;
                }
            }

            // Must update, since Plug and Paint replay might not
            // set the display to refresh.
            MethodInvoker del = delegate
            {
                ((GTCDrawEngineAdapter)m_display).Update();
            };
            m_display.SafeBeginInvoke(del);			
        }

        private void PnoiseHorzVertLinesController(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Repositions both lines before applying the states, so a line switched on appears
                // at its current value.
                m_display.PnoiseHorzDisplayLine.Value = DisplayConvertY.Perform(this.m_display, m_state, this.m_pnoiseHorzLine.Value);
                m_display.PnoiseVertDisplayLine.Value = this.m_pnoiseVertLine.Value;
                On_PnoiseEvent();
            };
            SafeExecute(del);
        }

        private void DisplayLinesValueChanged(object sender, EventArgs e)
        {
            int index = this.m_dLinesArray.FindIndex(sender);

            m_display.ExtraHDisplayLines[index].Value = DisplayConvertY.Perform(this.m_display, m_state, m_dLinesArray[index].Value);

            if (m_display.ExtraHDisplayLines[index].Visible)//if set to visible
            {
                m_display.ExtraHDisplayLines[index].Label.FormatedString = this.m_labelDispLine[index] + m_dLinesArray[index].FormattedValue;
                m_display.RefreshAnnotation = true;
            }
        }

        private void DisplayLinesStateValueChanged(object sender, EventArgs e)
        {
            int index = this.m_dLinesStateArray.FindIndex(sender);

            // Turning a line on makes it visible and reruns the value handler with the value
            // parameter as sender, so FindIndex there resolves the same index and the label is
            // filled.
            m_display.ExtraHDisplayLinesStates[index] = m_dLinesStateArray[index].Value;

            if (m_dLinesStateArray[index].Value)
            {
                m_display.ExtraHDisplayLines[index].Visible = true;
                this.DisplayLinesValueChanged(m_dLinesArray[index], e);
            }
            else
            {
                m_display.ExtraHDisplayLines[index].Visible = false;
            }
            m_display.RefreshAnnotation = true;
        }

        private void FrequencyLinesController(object sender, EventArgs e)
        {
            // Rebuilds every frequency line on any change of one value or state, directly without
            // SafeExecute. Positions always update; in zero span every line is hidden, otherwise
            // its state decides, and visible lines get prefix plus formatted frequency.
            for (int i = 0; i < this.m_fLinesArray.Size; i++)
            {
                m_display.ExtraVDisplayLines[i].Value = m_fLinesArray[i].Value;
                if (m_zeroSpan.Value)
                {
                    m_display.ExtraVDisplayLines[i].Visible = false;
                    m_display.ExtraVDisplayLinesStates[i] = false;
                }
                else if (m_fLinesStateArray[i].Value)
                {
                    m_display.ExtraVDisplayLines[i].Label.UseExternalFormat = true;

                    m_display.ExtraVDisplayLines[i].Label.FormatedString = m_labelFreqLine[i] + m_fLinesArray[i].FormattedValue;
                    m_display.ExtraVDisplayLines[i].Visible = true;
                    m_display.ExtraVDisplayLinesStates[i] = true;
                }
                else
                {
                    m_display.ExtraVDisplayLines[i].Visible = false;
                    m_display.ExtraVDisplayLinesStates[i] = false;
                }
            }
            m_display.RefreshAnnotation = true;            
        }

        private void TimeLinesController(object sender, EventArgs e)
        {
            for (int i = 0; i < this.m_tLinesArray.Size; i++)
            {
                // Positions are shifted by the trigger delay: a line at 5 ms with a delay of 1 ms
                // is drawn at 4 ms. Outside zero span all time lines are hidden.
                m_display.ExtraVZeroSpanDisplayLines[i].Value = m_tLinesArray[i].Value - m_trigDelay.Value;
                if (!m_zeroSpan.Value)
                {
                    m_display.ExtraVZeroSpanDisplayLines[i].Visible = false;
                    m_display.ExtraVZeroSpanDisplayLinesStates[i] = false;
                }
                else
                {
                    if (m_tLinesStateArray[i].Value)
                    {
                        TextDisplay label = m_display.ExtraVZeroSpanDisplayLines[i].Label;

                        label.UseExternalFormat = true;

                        
                        if (!VertDispLineLabelsOnLine)
                        {
                            label.FormatedString = "T" + (i + 1) + " " + m_tLinesArray[i].Value + "s DELAY " + m_trigDelay.Value;
                        }
                        else
                        {
                            label.FormatedString = this.m_labelTimeLine[i] + m_tLinesArray[i].FormattedValue;
                        }

						m_display.ExtraVZeroSpanDisplayLines[i].Visible = true;
                        m_display.ExtraVZeroSpanDisplayLinesStates[i] = true;
                    }
                    else
                    {
                        m_display.ExtraVZeroSpanDisplayLines[i].Visible = false;
                        m_display.ExtraVZeroSpanDisplayLinesStates[i] = false;
                    }

                    // When the x axis is relative to the trigger, the sweep time task is flagged
                    // so the start time follows the delay on the next repaint.
                    if (m_xRelativeToTrigger.Value)
                        m_tasks.SweepTime = true;
                }
            }

            RefreshAnnot();
        }

        private void MainChDLValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                // Copies every frequency in the array to its line, so the display's main channel
                // line collection must have at least as many entries as the array.
                for (int i = 0; i < this.m_mainChVertDLFreqsArray.Size; i++)
                {
                    m_display.ExtraVMainCHDisplayLines[i].Value = m_mainChVertDLFreqsArray[i].Value;
                }
            };
            SafeExecute(del);
        }

        private void MainChDLStateValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                for (int i = 0; i < this.m_mainChVertDLStatesArray.Size; i++)
                {
                    // Each line's visibility copies the state of the same index; all lines are
                    // rewritten on any change.
                    m_display.ExtraVMainCHDisplayLines[i].Visible = m_mainChVertDLStatesArray[i].Value;
                }
            };
            SafeExecute(del);
        }

        private void SubChDLValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                for (int i = 0; i < this.m_subChVertDLFreqsArray.Size; i++)
                {
                    // Copies every sub channel frequency to its line, so the display's sub channel
                    // collection must be at least as long as the array.
                    m_display.ExtraVSubCHDisplayLines[i].Value = m_subChVertDLFreqsArray[i].Value;
                }
            };
            SafeExecute(del);
        }

        private void SubChDLStateValueChanged(object sender, EventArgs e)
        {
            MethodInvoker del = delegate
            {
                for (int i = 0; i < this.m_subChVertDLStatesArray.Size; i++)
                {
                    // Each sub channel line's visibility copies the state of the same index; all
                    // lines are rewritten on any change.
                    m_display.ExtraVSubCHDisplayLines[i].Visible = m_subChVertDLStatesArray[i].Value;
                }
            };
            SafeExecute(del);
        }
        #endregion   
    }
}
