/*
 * Keeps a spectrogram or powergram history display in step with a GPSA measurement: it reads the
 * measurement's data dictionary parameters and one engine trace result, and drives a GpsaSpectCtl
 * drawing control. The constructor fetches the parameters, registers their handlers and builds the
 * scan cache. Activate pushes the current settings into the control, and ConnectEvents and
 * DisconnectEvents attach and detach engine and control events. DrawResults is the repeated step:
 * it applies deferred X changes, scrolls the visible slot window, copies new engine frames into
 * the scan buffer through DrawSpectrogram, and publishes the visible range back to UI parameters.
 * Handlers and drawing share the window indices, the next frame index, a scan counter and the
 * suspend and refill flags; many handlers post their work through the control's SafeBeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.CommonUtil;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.GpsaTypes;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Agilent.SA.Vsa.UI;
using Xsa.Presentation.BaseColor;
using Keysight.SA.Data;
using Keysight.NativeMemory.Arrays;
using Keysight.Ccl.Api.UnitConversions;
using Xsa.Presentation.DrawEngineBase;
using Agilent.SA.FrameworkPresentation;
using Agilent.SA.Struct;
using Color = Xsa.Presentation.BaseColor.Color;
using GraphColor = System.Drawing.Color;
using RefreshType = Xsa.Presentation.DrawEngineBase.RefreshType;
using VerticalAlignment = Xsa.Presentation.BaseColor.VerticalAlignment;
using Marker = Agilent.SA.UI.Marker;
using MarkerMode = Agilent.SA.UI.MarkerMode;
using ScaleType = Agilent.SA.Graph.ScaleType;
using TraceType = Agilent.SA.Types.ScaleType;

namespace Agilent.SA.GPSA
{
	/// <summary>
	/// Holds one drawing control for a single gram type and the parameter links that feed it;
	/// Dispose detaches every event and frees the native row buffers.
	/// </summary>
	public class SpectrogramResultData : IDisposable
	{
		#region VsaGraphResultData base class

		//
		// Member variables
		//
		protected Application.IMeasurement m_meas;
		/// <summary>
		/// The measurement's data dictionary; every parameter below is fetched from it by name with
		/// SafeGet.
		/// </summary>
		protected IDataDictionary m_data;
		/// <summary>
		/// The adapter passed to the constructor, cast to the spectrogram control; it holds the
		/// scan map, grid geometry, traces, markers and colour map.
		/// </summary>
		protected GpsaSpectCtl m_vsaDrawEngineCtl;
		/// <summary>
		/// Pairs the local scan buffer with the engine result; rebuilt by InitializeDisplayCache,
		/// and its SuspendResultUpdate is kept equal to m_suspendDrawing.
		/// </summary>
		protected TraceDataVector m_dataVector;
		/// <summary>
		/// Scan buffer of storage depth rows by max storage width points; DrawSpectrogram pushes
		/// rows into it or overwrites them in place.
		/// </summary>
		protected Utils.DataVector m_graphVector;
		/// <summary>
		/// While true, DrawResults skips frame copying, refreshes and queue draining; set during
		/// cache rebuilds and playback pauses.
		/// </summary>
		protected bool m_suspendDrawing;
		/// <summary>
		/// Reference level used as the top of the log Y range; the parameter is chosen by gram type
		/// in InitializeDataObjects.
		/// </summary>
		protected IAmplitudeParameter m_refLevelParm;
		protected string m_refLevName;
		/// <summary>
		/// Scale per division; the log Y range spans ten divisions below the reference level.
		/// </summary>
		protected IRelativeAmplitudeParameter m_scalePdivParm;
		protected IEnumParameter m_yScaleType;
		protected int m_lastRollingCount;		
		/// <summary>
		/// Engine frame offset at which the next DrawSpectrogram pass starts; reset to 0 by
		/// ClearScans and the empty fill, and set to NumValidSlots when zoom ends.
		/// </summary>
		protected int m_nextIndex;		
		/// <summary>
		/// Cached Y Scale Type as an integer; compared with TraceType.Linear to pick dBm rows or
		/// Vrms rows and the Y range source.
		/// </summary>
		protected int m_yScaleTypeValue;
		/// <summary>
		/// Focus point stored by SetFocusPoints and returned unchanged by GetFocusXValue and
		/// GetFocusZPosition.
		/// </summary>
		protected double m_focusZPosition;
		protected double m_focusXValue;
		/// <summary>
		/// Gram kind; decides which parameter set, hue set and X axis model apply, and its integer
		/// value indexes the per-gram parameter arrays.
		/// </summary>
		protected StoredGramType _gramType;

		public delegate void ColorArrayEventHandler(Color[] userPalette);
		public event ColorArrayEventHandler PaletteChanged;
		public event System.EventHandler HeightChanged;

		/// <summary>
		/// Default width, replaced by the MaxStorageWidth parameter in InitializeDataObjects.
		/// </summary>
		protected int m_maxStorageWidth = 640;
		private int m_traceMarkerValue = 1;
		/// <summary>
		/// One-based trace number of this gram (_gramIndex + 1 after construction); compared with
		/// marker trace numbers.
		/// </summary>
		private int m_spectrogramTraceNum = 1;
		private int[] _graphTraces = new int[1];
		/// <summary>
		/// False for the limited gram types: X panning is refused, and frequency and X reference
		/// changes are ignored while Stopped() holds.
		/// </summary>
		private bool _allowPanX = true;
		/// <summary>
		/// The engine's user trace result for this gram; supplies slot counts, frames, slot times
		/// and X values.
		/// </summary>
		private SpectrumCollection m_engineVector;
		/// <summary>
		/// Optional synchronized display; when present it receives the adapter, the colour bar
		/// flag, the linear Y limits and a dirty flag on palette changes.
		/// </summary>
		private ISynchronizedSADisplay m_gpsaDisplay;
		private IBooleanParameter m_screenAnnotState;
		private IBooleanParameter m_dirtyMarker;
		private IIntParameterArray m_traceMarker;
		private IIntParameter m_selectMarker;
		private IIntParameterArray m_traceNumberDisplayTrace;
		private IIntParameter m_refHuePosition;
		private IIntParameter m_bottomHuePosition;
		private IIntParameter m_maxStorageWidthParm;
		private IIntParameter m_storageDepth;
		private IIntParameter m_limitTraceStorageUpdate;
		private IIntParameterArray m_markerTraces;
		private IDoubleParameter m_refHue;
		private ITimeParameterArray m_traceMarkerTimeQuery;
		private IEnumParameter m_themes;
		private IEnumParameterArray m_markerMode;
		private IBooleanParameter m_contMode;
		private IBooleanParameter m_pausing;
		IFrequencyParameter m_startFreqUI;
		IFrequencyParameter m_stopFreqUI;
		IFrequencyParameter _centerFreqUI;
		IFrequencyParameter m_freqOffsetUI;
		private IDoubleParameterArray m_displayTraceMin;
		private IDoubleParameterArray m_displayTraceMax;
		private IEnumParameter _xAxisScale;
		private IDoubleParameter _pvtXRefLevelData;
		private IDoubleParameter _pvtXScalePerDivData;
		private IEnumParameter _pvtXRefPositionData;
		private IIntParameter _pvtAcqPoints;

		// ZoomLimits
		private IDoubleParameter _zoomLeft;
		private IDoubleParameter _zoomRight;
		private IDoubleParameter _zoomBottom;
		private IDoubleParameter _zoomTop;
		private IDoubleParameter _zoomLeftUi;
		private IDoubleParameter _zoomRightUi;
		private IDoubleParameter _zoomBottomUi;
		private IDoubleParameter _zoomTopUi;
		private IBooleanParameter _zoomState;
		private IBooleanParameter _zoomMonitorXUi;
		private IBooleanParameter _zoomMonitorYUi;
		private IFrequencyParameter _span;
		private IIntParameter _numberOfDivision;

		/// <summary>
		/// X axis model built from the powergram time parameters; null for spectrogram types, which
		/// the handlers test before using it.
		/// </summary>
		protected XAxisTimeDomain _XAxisUtil;
		private DoubleArray[] arrFreq;
		/// <summary>
		/// Scratch row, one max storage width long, that receives linear-scale conversions before
		/// they are stored.
		/// </summary>
		private DoubleArray m_tempAmp;
		/// <summary>
		/// Row of NaN values written by the empty fill; allocated on first use.
		/// </summary>
		private DoubleArray m_emptyAmp;
		/// <summary>
		/// X range last sent to the control's SetUpXRange, so SynchronizeXRange resends only when
		/// it changes.
		/// </summary>
		private double m_startFreqXRange;
		private double m_stopFreqXRange;
		/// <summary>
		/// Lower slot index of the visible window; mirrored into DisplayTraceMin and the base for
		/// marker and position conversions.
		/// </summary>
		private int m_bottomReferenceDataIdx;
		/// <summary>
		/// Upper slot index of the visible window; mirrored into DisplayTraceMax.
		/// </summary>
		private int m_topDataIdx;
		/// <summary>
		/// False until DrawResults has run ScrollSlots once with drawing enabled.
		/// </summary>
		private bool m_traceMarkerInitialized;
		/// <summary>
		/// Mirrors the optional m_isPausing parameter; while true, incoming result events are
		/// queued.
		/// </summary>
		private bool m_paused;				
		/// <summary>
		/// Set when the grid height changes, unzoomed or proposed; DrawResults consumes it by
		/// rescrolling.
		/// </summary>
		private bool m_sizeChanged;
		private bool m_continuousMode;
		/// <summary>
		/// Set through SetManualScan; together with an unfixed map reference position it makes
		/// MarkerAdjustRequired true.
		/// </summary>
		private bool m_manualScanAdjust;
		/// <summary>
		/// True after the empty fill; DrawSpectrogram then overwrites existing rows instead of
		/// pushing new ones, and DrawResults refreshes only when rows were added.
		/// </summary>
		private bool m_refillSpectrogram;
		/// <summary>
		/// Set by MoveDataReference; DrawResults then repositions once and issues one extra refresh
		/// pair per counted move.
		/// </summary>
		private bool m_updateReferencePosition;
		private int m_numOfReferenceUpdates;
		/// <summary>
		/// Control's MaxScans captured at construction and restored when zoom is left.
		/// </summary>
		private int _maxScans;
		/// <summary>
		/// Rows written since the last clear; in refill mode it also offsets which engine frame and
		/// which buffer row each new row uses.
		/// </summary>
		private int m_scanAccumulator;
		private int m_prevScanAccumulator;
		/// <summary>
		/// Cached LimitTraceStorageUpdate; rows within this many of the newest also update the live
		/// trace. DrawResults keeps the parameter at grid height + 1.
		/// </summary>
		private int m_limitTraceStorageUpdateValue;
		private int m_gridHeight;
		/// <summary>
		/// X range of the data without the frequency offset, or the powergram time axis limits.
		/// </summary>
		private double m_startX;
		private double m_stopX;
		private double m_freqOffset;
		/// <summary>
		/// Lowest allowed trace marker value; ClearScans and continuous-mode changes reset the
		/// window bottom to it.
		/// </summary>
		private int m_minTraceMarkerIndex;
		private int m_maxTraceMarkerIndex;
		/// <summary>
		/// Display trace number for this gram type; indexes the per-trace parameter arrays such as
		/// TraceMarkers and DisplayTraceMax.
		/// </summary>
		private int _gramIndex;
		/// <summary>
		/// Index of the control trace that shows the newest scan as a line.
		/// </summary>
		private const int _graphTraceDisplayIndex = 0;
		/// <summary>
		/// Zoom state as applied on the control thread; the IsZoomed setter writes it only through
		/// UpdateZoom.
		/// </summary>
		private bool _isZoomed;
		/// <summary>
		/// Set by UpdateZoom so the next DrawSpectrogram applies the zoom geometry once, then
		/// cleared.
		/// </summary>
		private bool _redrawZoomed;
		/// <summary>
		/// Set by scale-per-division and span changes; DrawResults applies UpdateXAxisScalePerDiv
		/// and clears it.
		/// </summary>
		private bool _xScalePerDivChanged;
	    /// <summary>
	    /// Holds one true per result event received while paused, at most three; DrawResults
	    /// dequeues one per call and refreshes when it gets one.
	    /// </summary>
	    private Queue<bool> m_newSpectrogramData;
		/// <summary>
		/// Minimum zoom width, in X points, that VerifyHorizontalBoundaries enforces.
		/// </summary>
		private static readonly int MIN_X_SLICES = 5;		
		/// <summary>
		/// Minimum zoom height in slices.
		/// </summary>
		private static readonly int MIN_Y_SLICES = 1;
		private System.EventHandler NewSpectrogramDataHandler;
		private System.EventHandler m_pauseStartedEventHandler;
		private System.EventHandler m_pauseCompletedEventHandler;
		private System.EventHandler m_resumeCompleteEventHandler;
		private System.EventHandler m_customMarkersEventHandler;
		#endregion

		#region Private/Protected functions
		/// <summary>
		/// Holds the parameter subscriptions made in SetupEvents so they can be connected and
		/// disconnected as a group.
		/// </summary>
		private Application.EventConnectionManager m_eventConnectionManager;

		/// <summary>
		/// Number of slots in the visible window: the zoom slice count when zoomed, otherwise the
		/// grid height in pixels, one slot per pixel row.
		/// </summary>
		private int SlicesOnScreen
		{
			get
			{
				if (IsZoomed)
				{
					return ZoomSlices;
				}

				return m_vsaDrawEngineCtl.HeightGridRectangle;
			}
		}

		/// <summary>
		/// The getter reports the applied state; the setter writes the zoom parameter at once but
		/// changes _isZoomed only when the posted UpdateZoom runs, so reads just after a set can
		/// still return the old value.
		/// </summary>
		public bool IsZoomed
		{
			get { return _isZoomed; }
			set
			{
				_zoomState.Value = value;
				if (_isZoomed != value || !_redrawZoomed)
				{
					m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(() =>
					{
						UpdateZoom(value);
					}));
				}
			}
		}

		public double ZoomLeft { get; set; }
		public double ZoomRight { get; set; }
		public int ZoomBottom { get; set; }
		public int ZoomSlices { get; set; }
		/// <summary>
		/// Visible window edges as published by UpdateVisibleEdges and SetVerticalZoomBoundaries
		/// for this gram.
		/// </summary>
		public double DisplayTop { get { return m_displayTraceMax[_gramIndex].Value; } }
		public double DisplayBottom { get { return m_displayTraceMin[_gramIndex].Value; } }

		/// <summary>
		/// Order matters: parameters must be fetched before SetupEvents subscribes to them, and the
		/// engine result must be resolved before InitializeDisplayCache builds the cache around it.
		/// </summary>
		public SpectrogramResultData(Application.IMeasurement theMeas, GTCDrawEngineAdapter gtcAdapter,
			ISynchronizedSADisplay synchDisplay, StoredGramType gramType)
		{
			m_meas = theMeas;
			_gramType = gramType;
			m_vsaDrawEngineCtl = (GpsaSpectCtl)gtcAdapter;
			m_eventConnectionManager = new Application.EventConnectionManager(true, false);

			m_data = m_meas.DataDictionary;

			m_refLevName = "YRefValue";

			InitializeDataObjects();
			SetupEvents();

			m_gpsaDisplay = synchDisplay;
			if (m_gpsaDisplay != null)
			{
				m_gpsaDisplay.SpectrogramDrawEngine = gtcAdapter;
			}

			// Limited grams keep their X range fixed; see the stop checks in the frequency
			// handlers and TranslateX.
			if (_gramType == StoredGramType.LimitedPowergram || _gramType == StoredGramType.LimitedSpectrogram)
			{
				_allowPanX = false;
			}

			// Trace numbers are one-based while the parameter arrays use the zero-based display
			// trace number.
			_gramIndex = m_traceNumberDisplayTrace[(int)_gramType].Value;
			m_spectrogramTraceNum = _gramIndex + 1;

			// Requires the measurement to be a GPSAMeasurement and that trace's result to be a
			// SpectrumCollection; the frequency cache gets one entry per slot.
			m_engineVector = (SpectrumCollection)((GPSAMeasurement)m_meas).Engine.UserTraces[m_spectrogramTraceNum - 1].Result;
			arrFreq = new DoubleArray[m_engineVector.NumSlots];
			InitializeDisplayCache();
			// Initial log Y range; for example reference -10 dBm and 10 dB per division give -10
			// at the top and -110 at the bottom.
			m_vsaDrawEngineCtl.YMaxScale = m_refLevelParm.Value;
			m_vsaDrawEngineCtl.YMinScale = m_refLevelParm.Value - (m_scalePdivParm.Value * 10);
			m_vsaDrawEngineCtl.RefHueUI = m_refHue.Value;
			m_vsaDrawEngineCtl.UpdateRefHue();
			// Hue positions are stored as percentages and converted to fractions, so 25 becomes
			// 0.25.
			m_vsaDrawEngineCtl.RefHuePositionUI = m_refHuePosition.Value / 100.0;
			m_vsaDrawEngineCtl.UpdateRefHuePosition();
			m_vsaDrawEngineCtl.BottomHuePositionUI = m_bottomHuePosition.Value / 100.0;
			m_vsaDrawEngineCtl.UpdateBottomHuePosition();
			m_vsaDrawEngineCtl.CurrentTheme = (Themes)m_themes.Value;
			m_vsaDrawEngineCtl.ThemeChanged(m_vsaDrawEngineCtl.CurrentTheme);

			// Saved here because zooming overwrites MaxScans and unzooming restores this value.
			_maxScans = m_vsaDrawEngineCtl.MaxScans;

			// Create event handlers to prepare for easy connection/disconnection
			// NewSpectrogramFrame: when new streaming data is received
			NewSpectrogramDataHandler = new EventHandler(NewSpectrogramDataToProcess);
            // Handlers are kept in fields so the same delegate instances can be removed in
            // DisconnectEvents.
            m_newSpectrogramData = new Queue<bool>(10);

			// Pausing: when the measurement is about to pause (analysis in progress)
			m_pauseStartedEventHandler = new EventHandler(PauseStartedEventHandler);
			// Paused: when all background processes are paused
			m_pauseCompletedEventHandler = new EventHandler(PauseCompletedEventHandler);
			// Resumed: when all background processes are resumed
			m_resumeCompleteEventHandler = new EventHandler(ResumeCompletedEventHandler);

			m_customMarkersEventHandler = new System.EventHandler(OnCustomMarkerWorkEventHandler);

		}

		/// <summary>
		/// Runs inside the constructor before _gramIndex is set, so it looks up the display trace
		/// number through the gram type itself.
		/// </summary>
		protected virtual void InitializeDataObjects()
		{
			m_screenAnnotState = m_data.SafeGet<IBooleanParameter>("ScreenAnnotState");
			m_traceMarker = m_data.SafeGet<IIntParameterArray>("TraceMarkers");
			m_traceNumberDisplayTrace = m_data.SafeGet<IIntParameterArray>("TraceNumberDisplayTraces");
			// Current trace marker of this gram's display trace.
			m_traceMarkerValue = m_traceMarker[m_traceNumberDisplayTrace[(int)_gramType].Value].Value;
			m_traceMarkerTimeQuery = m_data.SafeGet<ITimeParameterArray>("TraceMarkerTimeQueries");

			m_yScaleType = m_data.SafeGet<IEnumParameter>("Y Scale Type");

			// Spectrogram types scale by the Y reference parameters, powergram types by the PVT
			// reference and scale parameters.
			switch (_gramType)
			{
				case StoredGramType.Spectrogram:
				case StoredGramType.LimitedSpectrogram:
                    m_refLevelParm = m_data.SafeGet<IAmplitudeParameter>("YRefValue");
                    m_scalePdivParm = m_data.SafeGet<IRelativeAmplitudeParameter>("YScalePerDiv");
					break;
				case StoredGramType.Powergram:
				case StoredGramType.LimitedPowergram:
					m_refLevelParm = m_data.SafeGet<IAmplitudeParameter>("PvtReferenceLevelUI");
					m_scalePdivParm = m_data.SafeGet<IRelativeAmplitudeParameter>("PvtScalePerDivison");
					break;
			}
			
			m_dirtyMarker = m_data.SafeGet<IBooleanParameter>("DirtyMarker");

			m_themes = m_data.SafeGet<IEnumParameter>("Themes");
			m_markerMode = m_data.SafeGet<IEnumParameterArray>("MarkerMode");
			m_selectMarker = m_data.SafeGet<IIntParameter>("SelectedMarker");
			m_contMode = m_data.SafeGet<IBooleanParameter>("Continuous Mode");

			m_maxStorageWidthParm = m_data.SafeGet<IIntParameter>("MaxStorageWidth");
			m_maxStorageWidth = m_maxStorageWidthParm.Value;
			m_storageDepth = m_data.SafeGet<IIntParameter>("TraceStorageDepth");

			m_limitTraceStorageUpdate = m_data.SafeGet<IIntParameter>("LimitTraceStorageUpdate");

			m_displayTraceMin = m_data.SafeGet<IDoubleParameterArray>("DisplayTraceMin");
			m_displayTraceMax = m_data.SafeGet<IDoubleParameterArray>("DisplayTraceMax");
			m_markerTraces = m_data.SafeGet<IIntParameterArray>("MarkerTraceNum");

			_xAxisScale = m_data.SafeGet<IEnumParameter>("X Axis Scale");
			
			_numberOfDivision = m_data.SafeGet<IIntParameter>("NumberOfDivisions");

			// Each zoom parameter is an array with one entry per gram type, indexed by the gram
			// type value.
			_zoomLeft = m_data.SafeGet<IDoubleParameterArray>("GramZoomLeft")[(int)_gramType];
			_zoomRight = m_data.SafeGet<IDoubleParameterArray>("GramZoomRight")[(int)_gramType];
			_zoomBottom = m_data.SafeGet<IDoubleParameterArray>("GramZoomBottom")[(int)_gramType];
			_zoomTop = m_data.SafeGet<IDoubleParameterArray>("GramZoomSlices")[(int)_gramType];
			_zoomState = m_data.SafeGet<IBooleanParameterArray>("GramZoomState")[(int)_gramType];

			_zoomLeftUi = m_data.SafeGet<IDoubleParameterArray>("GramZoomLeftUi")[(int)_gramType];
			_zoomRightUi = m_data.SafeGet<IDoubleParameterArray>("GramZoomRightUi")[(int)_gramType];
			_zoomBottomUi = m_data.SafeGet<IDoubleParameterArray>("GramZoomBottomUi")[(int)_gramType];
			_zoomTopUi = m_data.SafeGet<IDoubleParameterArray>("GramZoomTopUi")[(int)_gramType];
			_zoomMonitorXUi = m_data.SafeGet<IBooleanParameterArray>("GramZoomMonitorXUi")[(int)_gramType];
			_zoomMonitorYUi = m_data.SafeGet<IBooleanParameterArray>("GramZoomMonitorYUi")[(int)_gramType];

			// m_startX, m_stopX and m_bottomReferenceDataIdx still hold their default zeros here;
			// Activate and InitializeDisplayCache set them afterwards.
			ZoomLeft = m_startX;
			ZoomRight = m_stopX;
			ZoomBottom = m_bottomReferenceDataIdx;

			// Spectrogram types get frequency parameters and leave the PVT parameters and
			// _XAxisUtil null; powergram types do the reverse, and later code tests these for null
			// to tell them apart.
			if (_gramType == StoredGramType.Spectrogram || _gramType == StoredGramType.LimitedSpectrogram)
			{
				m_refHue = m_data.SafeGet<IDoubleParameter>("SpectrogramHue");
				m_refHuePosition = m_data.SafeGet<IIntParameter>("SpectrogramRefHuePosition");
				m_bottomHuePosition = m_data.SafeGet<IIntParameter>("SpectrogramBottomHuePosition");
				_span = m_data.SafeGet<IFrequencyParameter>("Span");
				m_startFreqUI = m_data.SafeGet<IFrequencyParameter>("Start Frequency UI");
				m_stopFreqUI = m_data.SafeGet<IFrequencyParameter>("Stop Frequency UI");
				_centerFreqUI = m_data.SafeGet<IFrequencyParameter>("Center Frequency UI");
				m_freqOffsetUI= m_data.SafeGet<IFrequencyParameter>("Frequency Offset");
			}
			else if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
			{
				m_refHue = m_data.SafeGet<IDoubleParameter>("PowergramHue");
				m_refHuePosition = m_data.SafeGet<IIntParameter>("PowergramRefHuePosition");
				m_bottomHuePosition = m_data.SafeGet<IIntParameter>("PowergramBottomHuePosition");
				_pvtXRefLevelData = m_data.SafeGet<IDoubleParameter>("PvtXRefValue");
				_pvtXScalePerDivData = m_data.SafeGet<IDoubleParameter>("PvtXScalePerDiv");
				_pvtXRefPositionData = m_data.SafeGet<IEnumParameter>("PvtXRefPosition");
				_pvtAcqPoints = m_data.SafeGet<IIntParameter>("PvtPoints");
				_XAxisUtil = new XAxisTimeDomain(_pvtXRefLevelData, _pvtXScalePerDivData, _pvtXRefPositionData, null, 10);
			}

			// The pausing parameter is optional; without it m_pausing stays null, no pause handler
			// is registered and the view starts unpaused.
			if (m_data.Contains("m_isPausing"))
			{
				m_pausing = m_data.SafeGet<IBooleanParameter>("m_isPausing");
				m_paused = m_pausing != null ? m_pausing.Value : false;
			}
			else
			{
				m_paused = false;
			}

			m_refillSpectrogram = false;
			m_suspendDrawing = false;
			// Lower limit of the trace marker, used as the reset position of the window bottom.
			m_minTraceMarkerIndex = m_traceMarker[m_traceNumberDisplayTrace[(int)_gramType].Value].MinValue;
		}
		/// <summary>
		/// Rebuilds the scan buffer for the current storage depth and width and hands it to the
		/// control. It runs in the constructor and, posted through SafeBeginInvoke, after storage
		/// width or depth changes; those handlers set m_suspendDrawing first and this method clears
		/// it at the end.
		/// </summary>
		protected virtual void InitializeDisplayCache()
		{
			m_graphVector = new Utils.DataVector(m_storageDepth.Value, m_maxStorageWidthParm.Value);
			m_dataVector = new TraceDataVector(m_graphVector, m_engineVector);

			// The scratch row holds native memory, so the old one is disposed before a row of the
			// new width is allocated.
			if (m_tempAmp != null)
			{
				m_tempAmp.Dispose();
			}
			m_tempAmp = new DoubleArray(m_maxStorageWidthParm.Value);

			m_vsaDrawEngineCtl.InitializeSpectrogramMap(m_dataVector);

			// Set Spectrogram to following last acquisition
			m_bottomReferenceDataIdx = m_traceMarker[_gramIndex].Value > 0 ? m_traceMarker[_gramIndex].Value : 0;
			m_topDataIdx = m_bottomReferenceDataIdx + m_vsaDrawEngineCtl.HeightGridRectangle;
			
			UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
			m_suspendDrawing = false;
		}

		/// <summary>
		/// Only registers handlers with the connection manager; they start firing after
		/// ConnectEvents.
		/// </summary>
		protected virtual void SetupEvents()
		{
			m_eventConnectionManager.Add(m_screenAnnotState, new EventHandler(OnScreenAnnotStateValueChanged));
			m_eventConnectionManager.Add(m_dirtyMarker, new EventHandler(OnDirtyMarkerValueChanged));
			m_eventConnectionManager.Add(m_selectMarker, new EventHandler(SelectMarkerNumChanged));

			m_eventConnectionManager.Add(m_yScaleType, new EventHandler(UpdateYScale));
			m_eventConnectionManager.Add(m_maxStorageWidthParm, new EventHandler(OnMaxStorageWidthAfterValueChanged));
			m_eventConnectionManager.Add(m_storageDepth, new EventHandler(OnStorageDepthAfterValueChanged));

			m_eventConnectionManager.Add(_zoomState, new EventHandler(OnZoomStateAfterValueChanged));

			if(m_pausing != null)
				m_eventConnectionManager.Add(m_pausing, new EventHandler(OnPausingValueChanged));

			m_eventConnectionManager.Add(m_contMode, new EventHandler(OnContinuousModeTouched));
			// Registered for both value changes and data touches, so re-entering the same
			// continuous mode value also reaches UpdateOnContinuousModeTouched.
			m_eventConnectionManager.AddToDataTouched(m_contMode, new EventHandler(OnContinuousModeTouched));

			m_eventConnectionManager.Add(m_limitTraceStorageUpdate, new EventHandler(OnLimitTraceStorageUpdateAfterValueChanged));
			m_eventConnectionManager.Add(m_traceMarkerTimeQuery, new EventHandler(OnMarkerTimeQueryAfterValueChanged));

			if (m_startFreqUI != null)
				m_eventConnectionManager.Add(m_startFreqUI, new EventHandler(OnStartFreqChanged));
			if (m_stopFreqUI != null)
				m_eventConnectionManager.Add(m_stopFreqUI, new EventHandler(OnStopFreqChanged));
			if (m_freqOffsetUI != null)
				m_eventConnectionManager.Add(m_freqOffsetUI, new EventHandler(OnFreqOffsetChanged));

			m_eventConnectionManager.Add(_xAxisScale, new EventHandler(OnXAxisScaleChanged));
			
			// Scale per division and span only set a flag; the work is done in the next
			// DrawResults.
			if(_pvtXScalePerDivData != null)
				m_eventConnectionManager.Add(_pvtXScalePerDivData, new EventHandler(OnXAxisScalePerDivChanged));

			if(_pvtXRefLevelData != null)
				m_eventConnectionManager.Add(_pvtXRefLevelData, new EventHandler(OnPvtXRefChanged));

			if(_span != null)
				m_eventConnectionManager.Add(_span, new EventHandler(OnXAxisScalePerDivChanged));

			// Starting snapshot, so UpdateOnContinuousModeTouched reacts only to real mode
			// changes.
			m_continuousMode = m_contMode.Value;
		}

		/// <summary>
		/// Pushes every current setting into the control. The frequency offset is applied before
		/// start and stop so they subtract it, and activated: true bypasses the limited-gram stop
		/// checks. It ends by posting a full clear of the scans.
		/// </summary>
		public virtual void Activate()
		{
			OnLimitTraceStorageUpdateAfterValueChanged(this, EventArgs.Empty);
			InitializeColors();
			UpdateColors();
			UpdateSpectrogramColorBar();
			UpdateYScale(this, EventArgs.Empty);
			
			OnXAxisScaleChanged(this, EventArgs.Empty);

			if (m_freqOffsetUI != null)
				UpdateFreqOffset(activated: true);
			
			if (m_startFreqUI != null)
				UpdateStartFreq(activated: true);
			
			if (m_stopFreqUI != null)
				UpdateStopFreq(activated: true);

			//OnXAxisScalePerDivChanged replaced by PVT Ref Value for Powergram
			if (_XAxisUtil != null)
				OnPvtXRefChanged(this, EventArgs.Empty);
			
			// Upper trace marker limit, captured when the view becomes active.
			m_maxTraceMarkerIndex = m_traceMarker[_gramIndex].MaxValue;

			SelectMarkerNumChanged(this, EventArgs.Empty);

			m_refillSpectrogram = false;
			ClearedTraceHistory_ValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// ResultsChanged only feeds the pause queue; frame copying is driven by DrawResults.
		/// </summary>
		public virtual void ConnectEvents()
		{

			m_vsaDrawEngineCtl.ConnectEvents();
			m_eventConnectionManager.ConnectEvents();
            // Connect event handlers
            m_engineVector.ClearedTraceHistory += ClearedTraceHistory_ValueChanged;
			((GPSAMeasurement)m_meas).Engine.ResultsChanged += NewSpectrogramDataHandler;
			((GPSAMeasurement)m_meas).Engine.Pausing += m_pauseStartedEventHandler;
			((GPSAMeasurement)m_meas).Engine.Paused += m_pauseCompletedEventHandler;
			((GPSAMeasurement)m_meas).Engine.Resumed += m_resumeCompleteEventHandler;
			m_vsaDrawEngineCtl.OnCustomMarkerWork += m_customMarkersEventHandler;

			m_vsaDrawEngineCtl.CurrentGridHeightChanged += OnResize;
			m_vsaDrawEngineCtl.ProposedGridHeightChanged += OnProposedSizeChange;
			HeightChanged += SyncTracePositionOnResize;
			_zoomMonitorXUi.AfterValueChanged += UpdateXAxis;
			_zoomMonitorYUi.AfterValueChanged += UpdateYAxis;

		}

        /// <summary>
        /// Detaches the same handlers ConnectEvents attached, in reverse order.
        /// </summary>
        public virtual void DisconnectEvents()
        {
			HeightChanged -= SyncTracePositionOnResize;
			m_vsaDrawEngineCtl.ProposedGridHeightChanged -= OnProposedSizeChange;
            m_vsaDrawEngineCtl.CurrentGridHeightChanged -= OnResize;

			m_vsaDrawEngineCtl.OnCustomMarkerWork -= m_customMarkersEventHandler;
			((GPSAMeasurement)m_meas).Engine.Resumed -= m_resumeCompleteEventHandler;
			((GPSAMeasurement)m_meas).Engine.Paused -= m_pauseCompletedEventHandler;
			((GPSAMeasurement)m_meas).Engine.Pausing -= m_pauseStartedEventHandler;
			((GPSAMeasurement)m_meas).Engine.ResultsChanged -= NewSpectrogramDataHandler;
			m_engineVector.ClearedTraceHistory -= ClearedTraceHistory_ValueChanged;

			m_eventConnectionManager.DisconnectEvents();
			m_vsaDrawEngineCtl.DisconnectEvents();
			_zoomMonitorXUi.AfterValueChanged -= UpdateXAxis;
			_zoomMonitorYUi.AfterValueChanged -= UpdateYAxis;
		}

		/// <summary>
		/// The monitor parameter works as a one-shot request: when it is true the stored zoom
		/// bounds are applied and the flag is written back to false, which raises this handler
		/// again with nothing to do.
		/// </summary>
		private void UpdateXAxis(object sender, EventArgs e)
		{
			if (_zoomMonitorXUi.Value)
			{
				SetHorizontalZoomBoundaries(_zoomLeft.Value, _zoomRight.Value);
				_zoomMonitorXUi.Value = false;
			}
		}

		private void UpdateYAxis(object sender, EventArgs e)
		{
			if (_zoomMonitorYUi.Value)
			{
				SetVerticalZoomBoundaries(_zoomBottom.Value, _zoomTop.Value);
				_zoomMonitorYUi.Value = false;
			}
		}

		/// <summary>
		/// The clear is posted to the control and keeps the frequency offset as is.
		/// </summary>
		protected void ClearedTraceHistory_ValueChanged(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(() =>
			{
				ClearScans(false);
			}));
		}

		public void InitializeColors()
		{
			m_vsaDrawEngineCtl.UpdateRefHue();
		}

        #endregion
        #region Public functions
        #region color management and user interface
        /// <summary>
        /// Pushes the hue only when it differs, so an unchanged parameter causes no recolouring.
        /// </summary>
        public void UpdateRefHue()
        {
            if (m_vsaDrawEngineCtl.RefHueUI != m_refHue.Value)
            {
                m_vsaDrawEngineCtl.RefHueUI = m_refHue.Value;
                m_vsaDrawEngineCtl.UpdateRefHue();
            }
        }

        protected void UpdateRefHuePosition()
        {
            double newPref = (double)m_refHuePosition.Value / 100.0;
            if (m_vsaDrawEngineCtl.RefHuePositionUI != newPref)
            {
                m_vsaDrawEngineCtl.RefHuePositionUI = newPref;
                m_vsaDrawEngineCtl.UpdateRefHuePosition();
            }
        }

        protected void UpdateBottomHuePosition()
        {
            double newPpos = (double)m_bottomHuePosition.Value / 100.0;
            if (m_vsaDrawEngineCtl.BottomHuePositionUI != newPpos)
            {
                m_vsaDrawEngineCtl.BottomHuePositionUI = newPpos;
                m_vsaDrawEngineCtl.UpdateBottomHuePosition();
            }
        }

		/// <summary>
		/// Drawing stops at once; the cache rebuild runs later on the control and resumes drawing.
		/// </summary>
		private void OnMaxStorageWidthAfterValueChanged(object s, EventArgs e)
		{
			m_suspendDrawing = true;
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(InitializeDisplayCache));
		}

		private void OnStorageDepthAfterValueChanged(object s, EventArgs e)
		{
			m_suspendDrawing = true;
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(InitializeDisplayCache));
		}

		private void OnDirtyMarkerValueChanged(object s, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateDirtyMarker));
		}

		/// <summary>
		/// Only a false DirtyMarker acts: it leaves refill mode and resumes drawing; a true value
		/// changes nothing here.
		/// </summary>
		protected void UpdateDirtyMarker()
		{
			bool dirtyMarker = m_dirtyMarker.Value;

			if (!dirtyMarker)
			{
				m_refillSpectrogram = false;
				m_suspendDrawing = false;
				m_dataVector.SuspendResultUpdate = m_suspendDrawing;
			}
		}

        /// <summary>
        /// Applies the theme only when the parameter differs from the control's current theme.
        /// </summary>
        protected void UpdateOnThemesChanged()
        {
            if (m_vsaDrawEngineCtl.CurrentTheme != (Themes)m_themes.Value)
            {
                m_vsaDrawEngineCtl.ThemeChanged((Themes)m_themes.Value);
                m_vsaDrawEngineCtl.CurrentTheme = (Themes)m_themes.Value;
            }
        }

		private void OnScreenAnnotStateValueChanged(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateSpectrogramColorBar));
		}

		/// <summary>
		/// The colour bar follows screen annotation; without a synchronized display nothing
		/// happens.
		/// </summary>
		protected void UpdateSpectrogramColorBar()
		{
			bool saScreenAnnotState = m_screenAnnotState.Value;
			if (m_gpsaDisplay != null)
			{
				if (saScreenAnnotState)
				{
					m_gpsaDisplay.DrawSpectrogramColorBar = true;
				}
				else
				{
					m_gpsaDisplay.DrawSpectrogramColorBar = false;
				}
			}
		}

        public void UpdateColorBar()
        {
            if (m_vsaDrawEngineCtl != null)
            {
				m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateAndChangeColors));
            }

        }

        public void UpdateAndChangeColors()
        {
            UpdateColors();
            ChangeColors();
        }

        public void UpdateColors()
        {
            UpdateRefHue();
            UpdateRefHuePosition();
            UpdateBottomHuePosition();
            UpdateOnThemesChanged();
        }

        /// <summary>
        /// ChangeHueColor reports whether the palette changed; only then, and only with a
        /// synchronized display, are PaletteChanged listeners given the user colours and the
        /// display marked dirty.
        /// </summary>
        protected void ChangeColors()
        {
            if (m_vsaDrawEngineCtl.ChangeHueColor())
            {
                if (m_gpsaDisplay != null)
                {
                    if (PaletteChanged != null)
                    {
                        PaletteChanged(m_vsaDrawEngineCtl.CMap.UserColors);
                    }
                    m_gpsaDisplay.DirtyFlag = true;
                }
            }
        }
        #endregion

        public void SelectMarkerNumChanged(object sender, EventArgs e)
        {
            m_vsaDrawEngineCtl.SelectedMarker = m_selectMarker.Value;

        }

        /// <summary>
        /// Moves a marker onto this gram's trace, writing the parameter only when it differs.
        /// </summary>
        public void SetMarkerToSpectrogramTrace(int markerIndex)
        {
			if (m_markerTraces[markerIndex].Value != m_spectrogramTraceNum)
			{
				m_markerTraces[markerIndex].Value = m_spectrogramTraceNum;
			}
        }

        #region Y axis scale

        /// <summary>
        /// This is called when the YScaleType changes
        /// </summary>
        private void UpdateYScale(object sender, EventArgs e)
        {
			// Runs directly in the handler: it caches the new scale type, clears the history and
			// clears the buffers again so following frames are stored in the new units.
			m_yScaleTypeValue = (int)m_yScaleType.Value;

			// For limited grams the clear also re-reads the frequency offset.
			bool resetPowergramXRange = _gramType == StoredGramType.LimitedPowergram || _gramType == StoredGramType.LimitedSpectrogram;
			ClearScans(resetPowergramXRange);
            ReDrawScans();
        }

		protected void OnXAxisScaleChanged(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateXScale));
		}

		/// <summary>
		/// A time X axis scale maps to a linear graph axis; any other value maps to log.
		/// </summary>
		protected void UpdateXScale()
		{
			m_vsaDrawEngineCtl.XAxisScale = (XAxisScale)_xAxisScale.Value == XAxisScale.time ? ScaleType.linear : ScaleType.log;
		}

		protected void OnXAxisScalePerDivChanged(object sender, EventArgs e)
		{
			_xScalePerDivChanged = true;
		}

		/// <summary>
		/// Limited grams ignore this while stopped. Powergrams recompute the X limits from the time
		/// axis model; a running measurement then clears and restarts its history.
		/// </summary>
		protected void UpdateXAxisScalePerDiv()
		{
            if (!_allowPanX && Stopped())
            {
                return;
            }

			m_vsaDrawEngineCtl.XStyle = Agilent.SA.Graph.DrawEngine.XAxisType.Word;
			if (_XAxisUtil != null)
			{
				m_startX = _XAxisUtil.GetXAxisMin();
				m_stopX = _XAxisUtil.GetXAxisMax();
			}
			if (!Stopped())
			{
				ClearScans();
				ReDrawScans();
			}
		}

		/// <summary>
		/// Pushes this gram's marker time query to the control.
		/// </summary>
		private void OnMarkerTimeQueryAfterValueChanged(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.MarkerTimeQuery = MarkerTimeQuery;
		}

		private void OnPausingValueChanged(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateSuspendDrawing));
		}

		/// <summary>
		/// Routes zoom parameter changes through the IsZoomed setter.
		/// </summary>
		private void OnZoomStateAfterValueChanged(object sender, EventArgs e)
		{
			IsZoomed = _zoomState.Value;
		}

		/// <summary>
		/// Sets the boundaries of the drawing engine to the current selections
		/// </summary>
		/// <param name="value"></param>
		private void UpdateZoom(bool value)
		{
			_isZoomed = value;
			_redrawZoomed = true;
			if (!_isZoomed)
			{
				m_bottomReferenceDataIdx = 1;
				m_topDataIdx = m_bottomReferenceDataIdx + m_vsaDrawEngineCtl.HeightGridRectangle + 1;
				m_nextIndex = m_engineVector.NumValidSlots;
				ScrollSlots(false, false, true);
				// we now will draw all scans (100%), so we can take
				// the "full" as the reference for the limits
				UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
				ZoomBottom = m_bottomReferenceDataIdx;
				if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
				{
					ZoomLeft = _XAxisUtil.GetXAxisMin();
					ZoomRight = _XAxisUtil.GetXAxisMax();
				}
				else
				{
					ZoomLeft = m_startX;
					ZoomRight = m_stopX;
				}
			}
		}

		/// <summary>
		/// Registered only when the pausing parameter exists. When the pause ends, queued frame
		/// markers are dropped and drawing and result updates resume.
		/// </summary>
		protected void UpdateSuspendDrawing()
		{
			m_paused = m_pausing.Value;
			if (!m_paused)
			{
                m_newSpectrogramData.Clear();
				m_suspendDrawing = false;
				m_dataVector.SuspendResultUpdate = m_suspendDrawing;
				m_updateReferencePosition = false;
			}
		}

		private void OnContinuousModeTouched(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateOnContinuousModeTouched));
		}

		/// <summary>
		/// A real mode change resets the window bottom to the lowest marker and the Y range to 1
		/// through grid height + 1; either way the window is rescrolled with the marker allowed off
		/// screen.
		/// </summary>
		protected void UpdateOnContinuousModeTouched()
		{
			if (m_continuousMode != m_contMode.Value)
			{
				m_continuousMode = m_contMode.Value;
				m_refillSpectrogram = false;
				m_bottomReferenceDataIdx = m_minTraceMarkerIndex;
				AdjustYRange(1, m_vsaDrawEngineCtl.HeightGridRectangle + 1);
			}

			ScrollSlots(false, false, true);
			UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
		}

		private void OnLimitTraceStorageUpdateAfterValueChanged(object sender, EventArgs e)
		{
			m_limitTraceStorageUpdateValue = m_limitTraceStorageUpdate.Value;
		}

		/// <summary>
		/// Method to handle new input to the drawengine. In the case of a paused measurement,
		/// a maximum of 3 frame updates will be queued. This means that the new incoming spectrogram
		/// data will be queued, until the GPSAMeasurement is Paused. This is to handle the scenario
		/// in AA2009C139, when the new data was drawn as soon as resume came through
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NewSpectrogramDataToProcess(object sender, EventArgs e)
		{
			// Nothing is queued while running; the queue holds only true values and keeps at most
			// three.
			if (m_paused && m_newSpectrogramData.Count < 3)
			{
				m_newSpectrogramData.Enqueue(true);
			}
		}

		private void PauseStartedEventHandler(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateSuspendOnPauseStart));
		}

		/// <summary>
		/// Suspends drawing only in playback mode.
		/// </summary>
		protected void UpdateSuspendOnPauseStart()
		{
			if (m_doPlayback)
			{
				m_suspendDrawing = true;
				m_dataVector.SuspendResultUpdate = m_suspendDrawing;
			}
		}

		private void PauseCompletedEventHandler(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateOnPauseComplete));
		}

		/// <summary>
		/// Playback pause for unlimited grams: the history is cleared, filled with NaN rows and
		/// redrawn, then drawing resumes with refill mode left on, so later frames overwrite those
		/// placeholder rows.
		/// </summary>
		protected void UpdateOnPauseComplete()
		{
			if (m_paused && m_doPlayback)
			{
				if (_gramType == StoredGramType.Spectrogram || _gramType == StoredGramType.Powergram)
				{
					m_suspendDrawing = true;
					m_dataVector.SuspendResultUpdate = m_suspendDrawing;
					ClearScans();
					m_vsaDrawEngineCtl.Refresh();
					FillInSpectrogramWithEmptyData();
					m_vsaDrawEngineCtl.Refresh();
					m_suspendDrawing = false;
					m_dataVector.SuspendResultUpdate = m_suspendDrawing;
				}
			}
		}

		private void ResumeCompletedEventHandler(object sender, EventArgs e)
		{
			m_vsaDrawEngineCtl.SafeBeginInvoke(new MethodInvoker(UpdateOnResumeCompleted));
		}

		/// <summary>
		/// After resume the window is re-anchored as a scroll position change, not around the trace
		/// marker.
		/// </summary>
		protected void UpdateOnResumeCompleted()
		{
			m_refillSpectrogram = false;
			UpdateTracePositions(false);
		}

		protected void OnCustomMarkerWorkEventHandler(object sender, EventArgs e)
		{
			SynchronizeMarkers();
		}

		/// <summary>
		/// Reads the mode and averaging parameters fresh by name. A single-mode measurement whose
		/// average counter has reached the average number counts as stopped; for example counter 10
		/// and number 10 give true. A paused measurement is stopped in either mode.
		/// </summary>
		public bool Stopped()
		{
            bool isContinuousMode = m_data.SafeGet<IBooleanParameter>("Continuous Mode").Value;
            int measCount = m_data.SafeGet<IIntParameter>("Average Counter").Value;
            int measAvg = m_data.SafeGet<IIntParameter>("Average Number").Value;
			// A measurement with no pausing parameter is never paused, as in InitializeDataObjects.
			bool measPaused = m_pausing != null && m_pausing.Value;
			return (  (!isContinuousMode) && (measCount >= measAvg) || measPaused
                   || (isContinuousMode && measPaused));
		}

		protected void OnStartFreqChanged(object sender, EventArgs e)
		{
			UpdateStartFreq(false);
		}

		/// <summary>
		/// The stored start excludes the frequency offset; for example a UI start of 1.1 GHz with a
		/// 100 MHz offset gives 1.0 GHz.
		/// </summary>
		protected void UpdateStartFreq(bool activated)
		{
            // Limited grams: frequency changes are ignored while the measurement is stopped.
            // The only exception is during activation.
		    if (!_allowPanX && Stopped() && !activated)
            {
                return;
            }

		    m_startX = m_startFreqUI.Value - m_freqOffset;
			if (!IsZoomed)
			{
                ZoomLeft = m_startX;
            }
		}

		protected void OnStopFreqChanged(object sender, EventArgs e)
		{
			UpdateStopFreq(false);
		}

		protected void UpdateStopFreq(bool activated)
		{
            // Limited grams: frequency changes are ignored while the measurement is stopped.
            // The only exception is during activation.
		    if (!_allowPanX && Stopped() && !activated)
            {
                return;
            }

            // Same offset removal as the start value; while zoomed only the stored value changes,
            // not the zoom bound.
            m_stopX = m_stopFreqUI.Value - m_freqOffset;
			if (!IsZoomed)
			{
                ZoomRight = m_stopX;
            }
		}

		protected void OnFreqOffsetChanged(object sender, EventArgs e)
		{
			UpdateFreqOffset(false);
		}

		/// <summary>
		/// Stores the new offset, then recomputes start and stop with it.
		/// </summary>
		protected void UpdateFreqOffset(bool activated)
		{
            // Limited grams: frequency changes are ignored while the measurement is stopped.
            // The only exception is during activation.
		    if (!_allowPanX && Stopped() && !activated)
            {
                return;
            }

            m_freqOffset = m_freqOffsetUI.Value;
			UpdateStartFreq(activated);
			UpdateStopFreq(activated);
		}

		/// <summary>
		/// Powergram X limits come from the time axis model. Calls passing EventArgs.Empty, as
		/// Activate does, skip the limited-gram stop check.
		/// </summary>
		private void OnPvtXRefChanged(object sender, EventArgs e)
		{
            if(_XAxisUtil == null)
            {
                return;
            }

            if (!_allowPanX && Stopped() && e != EventArgs.Empty)
            {
                return;
            }

            m_startX = _XAxisUtil.GetXAxisMin();
            m_stopX = _XAxisUtil.GetXAxisMax();
		}

		/// <summary>
		/// Repeated drawing step. Its order matters: deferred X scale work and the height sync come
		/// first, then scrolling and colours, the X and Y ranges, frame copying under the engine
		/// lock, refreshes and pending reference moves, and finally the UI range parameters.
		/// </summary>
		public virtual void DrawResults()
		{
		    // The short-circuit order means a suspended view leaves the queue untouched, and a
		    // dequeued entry forces a refresh below.
		    bool drawToCache = m_newSpectrogramData.Count > 0 && !m_suspendDrawing && m_newSpectrogramData.Dequeue();

			if (_xScalePerDivChanged)
			{
				UpdateXAxisScalePerDiv();
				_xScalePerDivChanged = false;
			}

			// Keeps the live-trace row limit at grid height + 1; a 200-row grid gives 201.
			if (m_limitTraceStorageUpdate.Value != m_vsaDrawEngineCtl.CurrentGridHeight + 1)
			{
				m_limitTraceStorageUpdate.Value = m_vsaDrawEngineCtl.CurrentGridHeight + 1;
			}

			// Height changes count only when not zoomed, since zoomed geometry comes from the zoom
			// slice count.
			if (m_gridHeight != m_vsaDrawEngineCtl.HeightGridRectangle && !IsZoomed)
			{
				m_gridHeight = m_vsaDrawEngineCtl.HeightGridRectangle;
				m_sizeChanged = true;
			}

			// Initially we should not do anything to scroll the history until a DataVector has been initialized.
			if (!m_traceMarkerInitialized || (m_traceMarkerInitialized && m_sizeChanged))
			{
				if (!m_suspendDrawing)
				{
					ScrollSlots(m_sizeChanged, false, m_traceMarkerInitialized);
					UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
					m_traceMarkerInitialized = true;
					m_sizeChanged = false;
				}
			}

			ChangeColors();

			// if start or stop has changed, set it to the grid. Since GPSA supports any change to the start and stop X
			// frequencies, but the SA measurement doesn't display it, then we only need the "diff" to update only when
			// it changes
            SynchronizeXRange();

			// Update y range based on y axis scaling mode
			if (m_yScaleTypeValue == (int)TraceType.Linear)
			{
				if (m_gpsaDisplay != null)
				{
					m_vsaDrawEngineCtl.YMaxScale = m_gpsaDisplay.YMaxLin;
					m_vsaDrawEngineCtl.YMinScale = m_gpsaDisplay.YMinLin;
				}
				else
				{
					m_vsaDrawEngineCtl.YMaxScale = m_vsaDrawEngineCtl.Coordinate.YMaxLin;
					m_vsaDrawEngineCtl.YMinScale = m_vsaDrawEngineCtl.Coordinate.YMinLin;
				}
			}
			else
			{
				m_vsaDrawEngineCtl.YMaxScale = m_refLevelParm.Value;
				m_vsaDrawEngineCtl.YMinScale = m_refLevelParm.Value - (m_scalePdivParm.Value * 10);
			}

			if (!m_suspendDrawing)
			{
				// Captured before DrawSpectrogram clears _redrawZoomed.
				bool redrawZoomed = IsZoomed && _redrawZoomed;
				lock (((GPSAMeasurement) m_meas).Engine)
				{
					// The engine stays locked while the count of new frames is read and the frames
					// are copied.
					int numOfNewFrames = m_engineVector.DataToRead;
					DrawSpectrogram(0, numOfNewFrames, false);
				}

				// After a manual scroll whose map position is no longer fixed, the window snaps
				// back to the zoom bottom and manual mode is dropped.
				if (MarkerAdjustRequired())
				{
					m_bottomReferenceDataIdx = ZoomBottom;
					ScrollSlots(false, false, true);
					UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
					SetManualScan(false, false);
				}

				// If we are not in refilling spectrogram, or we are refilling, but scan counts has increased or new data arrived
				if (!m_refillSpectrogram || (m_refillSpectrogram && (m_scanAccumulator != m_prevScanAccumulator)) || drawToCache)
				{
				    m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
					m_prevScanAccumulator = m_scanAccumulator;
				}

				// When the trace marker parameter moved, the control's marker follows and the
				// window is re-anchored around it.
				if (m_vsaDrawEngineCtl.TraceMarker != TraceMarker)
				{
					m_vsaDrawEngineCtl.TraceMarker = TraceMarker;
					UpdateTracePositions();
                    m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
				}

				// After a zoomed redraw the window spans from the zoom bottom over the visible
				// slice count.
				if (redrawZoomed)
				{
					m_bottomReferenceDataIdx = ZoomBottom;
					m_topDataIdx = ZoomBottom + SlicesOnScreen;
					AdjustYRange(m_bottomReferenceDataIdx, m_topDataIdx);
					SetTraceMarker(0);
				}

				if (m_updateReferencePosition)
				{
					m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
					UpdateTracePositions(false);
					m_updateReferencePosition = false;

					// One extra refresh pair per move made by MoveDataReference since the last
					// draw.
					while (m_numOfReferenceUpdates > 0)
					{
						m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
						m_vsaDrawEngineCtl.Refresh(RefreshType.ToFront);
						m_numOfReferenceUpdates--;
					}
				}				
			}
			UpdateUiParameters();			
		}
		#endregion

		#region Protected methods
        /// <summary>
        /// Copies up to numToUpdate engine frames into the scan buffer, or NaN rows when emptyFill
        /// is set, newest last. The next frame to draw is tracked in m_nextIndex. For example with
        /// NumSlots 101, numToUpdate 50, a running continuous measurement with limit 201 and
        /// m_nextIndex 10, the pass covers frames 10 to 49, sets m_nextIndex to 50 and writes 40
        /// rows.
        /// </summary>
        protected void DrawSpectrogram(int offset, int numToUpdate, bool emptyFill)
		{
            lock (((GPSAMeasurement) m_meas).Engine)
            {
				bool continuousRun = !m_paused && m_continuousMode;
				// Highest usable frame offset, one less than the slot count.
				int maxTotal = m_engineVector.NumSlots - 1;
				int totalToUpdate = numToUpdate;

				int maxIndex = totalToUpdate > 0 ? numToUpdate - 1 : 0;
				// Skips the oldest frames when more arrived than the buffer holds; for example 150
				// frames with maxTotal 100 give maxIndex 149 and minIndex 49.
				int minIndex = maxIndex <= maxTotal - 1 ? 0 : maxIndex - maxTotal;	// Need to make sure we have enough data to update

				int start, index, stopOffset, startOffset;
				// A running continuous measurement copies at most twice the live-trace row limit
				// per pass; otherwise up to the whole buffer.
				int newFrameCount = continuousRun ? m_limitTraceStorageUpdateValue * 2 : maxTotal;
				bool refresh = false;

				// if we have no valid data just clear the spectrogram
				if ((totalToUpdate == 0) || (minIndex < 0) || (minIndex > maxIndex))
				{
					// No valid frames: stopOffset -1 and startOffset 0 give a row count of 0, so
					// nothing is written.
					stopOffset = -1;
					startOffset = 0;
				}
				else
				{
					start = m_nextIndex;
					// In continuous running mode frames that fell out of the buffer are skipped.
					if (m_continuousMode && !m_paused && start < minIndex)
					{
						start = minIndex;
					}

					newFrameCount = newFrameCount < 1 ? 1 : newFrameCount;

					// calculate the last available data point to draw; we can't go beyond the buffer limit,
					// and we start at the next "free" spot that hasn't been drawn yet
					index = start + newFrameCount - 1;
					if (index > maxIndex)
					{
						index = maxIndex;
					}

					m_nextIndex = index + 1;

					stopOffset = index - minIndex;		// index at which we stop drawing
					startOffset = start - minIndex;
				}
				int actualnewFrameCount = stopOffset - startOffset < 0 ? 0 : stopOffset - startOffset + 1;

				DoubleArray yArr;
				int scan, actualScanFrom0;
				// In refill mode rows are written in place, counted down from the buffer's scan
				// count less the rows already refilled.
				int refillBase = m_graphVector.Scans - m_scanAccumulator;
				int scanAccumulatorStart = m_scanAccumulator;
				int numPoints = m_engineVector.NumPoints;
				double xStep = m_engineVector.X.Length > 1 ? m_engineVector.X[1] - m_engineVector.X[0] : 0.0;

				// Counts down so the oldest frame of the batch is stored first and the newest
				// last.
				for (int i = actualnewFrameCount; i > offset; i--)
				{
					// if we are re-filling spectro, we need to retrieve "old" scans in reverse order
					actualScanFrom0 = m_refillSpectrogram ? i + scanAccumulatorStart : i;
					if (emptyFill)
					{
						yArr = m_emptyAmp;
					}
					else
					{
						// Frame numbering follows i; in refill mode it is shifted by the rows
						// already refilled.
						yArr = m_engineVector.FindYArrayFromZIndex(actualScanFrom0);

						if (m_yScaleTypeValue == (int)TraceType.Linear)
						{
							// The converted values land in the shared scratch row, which is what
							// gets stored.
							ConvertYArray(yArr, m_tempAmp, yArr.Length);
							yArr = m_tempAmp;
						}
					}

					if (!m_refillSpectrogram)
					{
						// Shift all scans down 1 and add new scan
						m_graphVector.PushScan();
					}

					scan = m_refillSpectrogram ? refillBase - i : m_graphVector.Scan;
					m_graphVector.AddScan(yArr, scan);

					// Rows within the live-trace limit also update the line trace; the last of
					// these updates in the loop, for i = offset + 1, is what the trace keeps.
					if (!m_refillSpectrogram && i <= m_limitTraceStorageUpdateValue)
					{
						m_vsaDrawEngineCtl.Traces.Items[_graphTraceDisplayIndex].Update(
							m_engineVector.X[0],
							xStep,
							yArr,
							numPoints,
							numPoints);
					}
					else if (m_refillSpectrogram && m_scanAccumulator < m_limitTraceStorageUpdateValue)
					{
						// We just need to update the things the user can see first, the rest can happen later on
						refresh = true;
					}
					m_scanAccumulator++;
				}

				// Zoom geometry is applied once per UpdateZoom. Zoomed: the grid X limits become
				// the zoom bounds and the last scan is counted back from the newest valid slot.
				// Unzoomed: MaxScans is restored and the first scan is counted back from the
				// published top edge.
				if (_redrawZoomed)
				{
					if (IsZoomed)
					{
						var grid = m_vsaDrawEngineCtl.CScale;
						grid.XStyle = Xsa.Presentation.DrawEngineBase.XAxisType.Word;
						grid.XDataMin = ZoomLeft;
						grid.XDataMax = ZoomRight;
						m_vsaDrawEngineCtl.MaxScans = SlicesOnScreen;
						m_vsaDrawEngineCtl.IsFirstScanFixed = false;
						m_vsaDrawEngineCtl.LastScan = m_engineVector.NumValidSlots - ZoomBottom - 1;
					}
					else
					{
						m_vsaDrawEngineCtl.IsFirstScanFixed = false;
						m_vsaDrawEngineCtl.MaxScans = _maxScans;
						m_vsaDrawEngineCtl.FirstScan =
							m_engineVector.NumValidSlots - (int) m_displayTraceMax[_gramIndex].Value - 1;
						m_vsaDrawEngineCtl.LastScan = m_vsaDrawEngineCtl.FirstScan + SlicesOnScreen;
					}
				}

				if (refresh || _redrawZoomed)
				{
					// draw limit/power markers in history
					m_vsaDrawEngineCtl.Refresh(RefreshType.ToFront);
				}

				if (_redrawZoomed)
				{
					_redrawZoomed = false;
				}
			}
		}

		/// <summary>
		/// Moves the visible window of SlicesOnScreen slots so it stays inside the valid data and,
		/// unless allowOffScreenTraceMarker is set, contains the trace marker. It then pushes the
		/// window to the control (LastScan when zoomed, MapRefPosition otherwise), stores it in the
		/// window indices, sets the Y range and manual scan mode, and places the trace marker line.
		/// </summary>
		protected void ScrollSlots(bool heightChanged, bool changedScrollPositions, bool allowOffScreenTraceMarker)
		{
			int lTraceMarker = m_traceMarker[_gramIndex].Value;
			int markerMaxValue = m_traceMarker[_gramIndex].MaxValue;

			// In the case of scroll positions being updated, the traces should not be updated.  The actual positions
			// are being corrected for display.
			bool updateTraces = false;
			bool updateMarker = false;
			bool updatePosition = true;
			// One extra slot when the marker is 0, which marks no valid marker.
			int upperOffset = lTraceMarker > 0 ? 0 : 1;
			int traceMarkerOffset = 0;
			// A window bottom of 0 is treated as slot 1.
			int minDataIdx = m_bottomReferenceDataIdx == 0 ? 1 : m_bottomReferenceDataIdx;
			int maxDataIdx = minDataIdx + SlicesOnScreen;
			bool resizeConsistency = false;

			// Update reference position vars
			// Cap the max data index to not be more than the maximum available slice.
			if (maxDataIdx > markerMaxValue)
			{
				maxDataIdx = markerMaxValue;
				minDataIdx = maxDataIdx - SlicesOnScreen;
			}

			// Minimum index should never be negative.  1 slice minimum.
			if (maxDataIdx < minDataIdx)
			{
				maxDataIdx = minDataIdx;
			}

			// Now update based on display range.
			if (lTraceMarker > maxDataIdx)
			{
				// Move the display focus in the case where trace marker has been move outside the bottom boundary.
				if (lTraceMarker <= m_engineVector.NumValidSlots - 1 && !allowOffScreenTraceMarker)
				{
					// Places the marker at the top of the window; marker 950 with 200 slices gives
					// 750 to 950.
					minDataIdx = lTraceMarker + upperOffset - SlicesOnScreen;
				}
				maxDataIdx = minDataIdx + SlicesOnScreen;
				if (m_engineVector.NumValidSlots - 1 >= maxDataIdx)
				{
					updateTraces = true;
					if (lTraceMarker > maxDataIdx)
					{
						// Adjust the marker position to remain on the end.
						traceMarkerOffset = 1;
					}
				}
				updateMarker = true;
			}
			else if (lTraceMarker < minDataIdx)
			{
				// Move the display focus in the case where trace marker has been move outside the top boundary.
				if (!allowOffScreenTraceMarker)
				{
					// Places the marker at the bottom of the window.
					minDataIdx = lTraceMarker + upperOffset;
				}
				maxDataIdx = minDataIdx + SlicesOnScreen;
				if (m_engineVector.NumValidSlots - 1 + upperOffset >= maxDataIdx)
				{
					updateTraces = true;
				}
				updateMarker = true;
				// When a resize leaves fewer valid slots than the window holds, the window
				// restarts at slot 1.
				int diff = maxDataIdx - minDataIdx + 1;
				if (heightChanged && m_engineVector.NumValidSlots - 1 < diff)
				{
					minDataIdx = 1;
					maxDataIdx = minDataIdx + SlicesOnScreen;
					resizeConsistency = true;
				}
			}
			else
			{
				// The bitwise & binds tighter than ||, so this is an unzoomed height change or any
				// scroll position change.
				if ((!IsZoomed) & heightChanged || changedScrollPositions)
				{
					int diff = maxDataIdx - minDataIdx + 1;
					if (m_engineVector.NumValidSlots - 1 < diff)
					{
						minDataIdx = 1;
						maxDataIdx = minDataIdx + SlicesOnScreen;
						resizeConsistency = true;
					}
					else if (maxDataIdx > m_engineVector.NumValidSlots - 1)
					{
						if (lTraceMarker >= m_engineVector.NumValidSlots - diff)
						{
							// Slides the window back so its top is the newest valid slot; 500
							// valid slots and a window of 201 give a bottom of 299.
							minDataIdx = m_engineVector.NumValidSlots - diff;
							maxDataIdx = minDataIdx + SlicesOnScreen;
							updateTraces = true;
						}
					}
					else if (changedScrollPositions)
					{
						updateTraces = true;
					}
					updateMarker = true;
				}
			}

			// While running the position always updates; while paused only when the window fits
			// the rows written or the valid slots and the marker is within the rows written, or
			// after a resize or scroll change.
			updatePosition = !m_paused || (((maxDataIdx <= m_scanAccumulator || maxDataIdx <= m_engineVector.NumValidSlots - 1) && lTraceMarker <= m_scanAccumulator) ||
				heightChanged || changedScrollPositions);

			if (updateMarker && updatePosition)
			{
				if (!heightChanged && !updateMarker)
				{
					updateTraces = true;
				}

				if (IsZoomed)
				{
					// LastScan counts from the newest slot: 500 valid slots and bottom 100 give
					// 399.
					var lastScan = m_engineVector.NumValidSlots - minDataIdx - 1;
					m_vsaDrawEngineCtl.LastScan = lastScan;
					// When the bottom moves off slot 1 while zoomed, the view is refreshed one
					// scan lower first, then returned.
					if ((m_bottomReferenceDataIdx != minDataIdx) && (m_bottomReferenceDataIdx == 1) &&
						minDataIdx < m_topDataIdx)
					{
						m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
						m_vsaDrawEngineCtl.LastScan = lastScan - 1;
						m_vsaDrawEngineCtl.Refresh(RefreshType.NewScan);
						m_vsaDrawEngineCtl.LastScan = lastScan;
					}
					resizeConsistency = false;
				}
				else
				{
					// The map reference is the distance of the window top from the newest slot;
					// 500 valid slots and top 300 give 199.
					m_vsaDrawEngineCtl.MapRefPosition = m_engineVector.NumValidSlots - 1 - maxDataIdx;
				}
			}

			bool refPosChanged = (m_bottomReferenceDataIdx != minDataIdx) || (m_topDataIdx != maxDataIdx);
			if ((refPosChanged || heightChanged || changedScrollPositions || allowOffScreenTraceMarker) && updatePosition)
			{
				m_bottomReferenceDataIdx = minDataIdx;
				m_topDataIdx = maxDataIdx;
				AdjustYRange(minDataIdx, maxDataIdx);
				// Unzoomed trace updates switch to manual scan mode and fix the control's height.
				if (updateTraces && (IsZoomed == false))
				{
					SetManualScan(true, true);
					if (!m_vsaDrawEngineCtl.HeightFixed)
					{
						m_vsaDrawEngineCtl.HeightFixed = true;
					}
				}
				else if (resizeConsistency)
				{
					SetManualScan(false, true);
				}
				else
				{
					SetManualScan(m_vsaDrawEngineCtl.MapRefPositionFixed, false);
				}
			}
			else
			{
				SetManualScan(m_vsaDrawEngineCtl.MapRefPositionFixed, false);
			}
			if (IsZoomed && heightChanged)
			{
				UpdateTracePositions(false);
			}

			SetTraceMarker(traceMarkerOffset);
		}
        /// <summary>
        /// True for the two unlimited gram types.
        /// </summary>
        private bool DoUpdateAlways()
		{
            return _gramType == StoredGramType.Powergram || _gramType == StoredGramType.Spectrogram;
		}

		/// <summary>
		/// Publishes the visible range to the UI zoom parameters, converting slot indices to times.
		/// Limited grams publish only while zoomed.
		/// </summary>
		private void UpdateUiParameters()
		{
			if (!IsZoomed && !DoUpdateAlways())
			{
				return;
			}

			if (IsZoomed)
			{
				_zoomLeftUi.Value = ZoomLeft;
				_zoomRightUi.Value = ZoomRight;
				_zoomBottomUi.Value = GetTimeFromMarkerZIndex(ZoomBottom);
				_zoomTopUi.Value = GetTimeFromMarkerZIndex(ZoomBottom + SlicesOnScreen);
			}
			else
			{
				_zoomLeftUi.Value = m_startFreqXRange;
				_zoomRightUi.Value = m_stopFreqXRange;
				_zoomBottomUi.Value = GetTimeFromMarkerZIndex(m_bottomReferenceDataIdx);
				_zoomTopUi.Value = GetTimeFromMarkerZIndex(m_bottomReferenceDataIdx + SlicesOnScreen);
			}
			
		}

		/// <summary>
		/// True when scanning was set manually but the control's map reference position is not
		/// fixed.
		/// </summary>
		protected bool MarkerAdjustRequired()
		{
			return !m_vsaDrawEngineCtl.MapRefPositionFixed && m_manualScanAdjust;
		}

		/// <summary>
		/// Always records the mode; the control is changed only when requested and different.
		/// </summary>
		protected void SetManualScan(bool manuallySet, bool changeTraceControl)
		{
			m_manualScanAdjust = manuallySet;
			if (changeTraceControl && m_vsaDrawEngineCtl.MapRefPositionFixed != m_manualScanAdjust)
			{
				m_vsaDrawEngineCtl.MapRefPositionFixed = m_manualScanAdjust;
			}
		}

		/// <summary>
		/// Sends the X range to the control only when it changed. Powergrams always use the stored
		/// X or zoom bounds; spectrograms use them only when start is below stop, and otherwise
		/// take the engine's X start and stop plus the sweep time offset.
		/// </summary>
		public void SynchronizeXRange()
		{
			bool rangeChanged = false;
			if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
			{
				double startX = IsZoomed ? ZoomLeft : m_startX;
				double stopX = IsZoomed ? ZoomRight : m_stopX;
				if (m_startFreqXRange != startX)
				{
					m_startFreqXRange = startX;
					rangeChanged = true;
				}
				if (m_stopFreqXRange != stopX)
				{
					m_stopFreqXRange = stopX;
					rangeChanged = true;
				}
			}
			else if (m_startX < m_stopX)
			{
				double startX = IsZoomed ? ZoomLeft : m_startX;
				double stopX = IsZoomed ? ZoomRight : m_stopX;
				if (m_startFreqXRange != startX)
				{
					m_startFreqXRange = startX;
					rangeChanged = true;
				}
				if (m_stopFreqXRange != stopX)
				{
					m_stopFreqXRange = stopX;
					rangeChanged = true;
				}
			}
			else
			{
				if (m_startFreqXRange != m_engineVector.XStart + m_engineVector.SweepTimeOffset)
				{
					m_startFreqXRange = m_engineVector.XStart + m_engineVector.SweepTimeOffset;
					rangeChanged = true;
				}
				if (m_stopFreqXRange != m_engineVector.XStop + m_engineVector.SweepTimeOffset)
				{
					m_stopFreqXRange = m_engineVector.XStop + m_engineVector.SweepTimeOffset;
					rangeChanged = true;
				}
			}

			if (rangeChanged)
			{
				m_vsaDrawEngineCtl.SetUpXRange(m_startFreqXRange, m_stopFreqXRange);
			}
		}

		/// <summary>
		/// Under the data lock and the marker display lock, shows each marker that is on and
		/// belongs to this gram's trace, in delta-off or interactive mode, and turns all others
		/// off. Visible markers get their reference marker, the live trace, and X and Z index from
		/// the engine, written only when they differ.
		/// </summary>
		public virtual void SynchronizeMarkers()
		{
			Agilent.SA.Graph.MarkerDisplay markers = m_vsaDrawEngineCtl.Markers;
			Marker[] engMarkers = ((GPSAMeasurement)m_meas).Engine.Markers;

			lock (Keysight.SA.Data.DataObject.SyncRoot)
			{
				lock (markers)
				{
					for (int i = 0; i < markers.Items.Length; i++)
					{
						Graph.MarkerMode mode = GpsaGraphUtils.UpdateMarkerMode((MarkerMode)m_markerMode[i].Value);
                        if (mode != Graph.MarkerMode.MarkerModeOff &&
							(engMarkers[i].TraceNum - 1) <= ((GPSAMeasurement)m_meas).Engine.UserTraces.Length - 1)
						{
							if ((engMarkers[i].TraceNum - 1) == _gramIndex)
							{
								if ((MarkerMode)m_markerMode[i].Value == MarkerMode.DeltaOff)
								{
									markers.Items[i].Mode = Graph.MarkerMode.MarkerModeDeltaOff;
								}
								else
								{
									markers.Items[i].Mode = Graph.MarkerMode.MarkerModeInteractive;
								}
							}
							else
							{
								markers.Items[i].Mode = Graph.MarkerMode.MarkerModeOff;
							}
						}
						else
						{
							markers.Items[i].Mode = Graph.MarkerMode.MarkerModeOff;
						}

						if (markers.Items[i].Mode != Graph.MarkerMode.MarkerModeOff)
						{
							markers.Items[i].RefNumber = engMarkers[i].RefMarkerNum;
							markers.Items[i].TraceData = m_vsaDrawEngineCtl.Traces.Items[_graphTraceDisplayIndex];
							if (markers.Items[i].X != engMarkers[i].X)
							{
								markers.Items[i].X = engMarkers[i].X;
							}
							if (markers.Items[i].Y != engMarkers[i].ZIndex)
							{
								markers.Items[i].Y = engMarkers[i].ZIndex;
							}
						}
					}
				}
			}
		}

		public void SetFocusPoints(double xValue, double yPoint)
		{
			m_focusXValue = xValue;
			m_focusZPosition = yPoint;
		}

		/// <summary>
		/// Sets zoom first, orders the bounds, then widens a too-narrow range to the minimum width.
		/// </summary>
		public void SetHorizontalZoomBoundaries(double xStart, double xStop)
		{
			IsZoomed = true;
			if (xStart > xStop)
			{
				double swap = xStop;
				xStop = xStart;
				xStart = swap;
			}

			double actualxStart;
			double actualxStop;
			VerifyHorizontalBoundaries(xStart, xStop, out actualxStart, out actualxStop);
			ZoomLeft = actualxStart;
			ZoomRight = actualxStop;
		}

		/// <summary>
		/// Converts the requested width into X points. Spectrograms scale by the UI span,
		/// powergrams by ten scale divisions. For example 2 MHz of a 1 GHz span with 1001 points is
		/// about 2 points, below 5, so the stop is moved to about 4.995 MHz after the start.
		/// Returns true when it widened the range.
		/// </summary>
		private bool VerifyHorizontalBoundaries(double xStart, double xStop, out double fixedXstart, out double fixedXStop)
		{
			double numSlices;
			if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
			{
				numSlices = (xStop - xStart) * m_engineVector.NumValidPoints / (10 * _pvtXScalePerDivData.Value);
			}
			else
			{
				numSlices = (xStop - xStart) * m_engineVector.NumValidPoints / (m_stopFreqUI.Value - m_startFreqUI.Value);
			}
			if (numSlices < MIN_X_SLICES)
			{
				if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
				{
					xStop = ((10 * _pvtXScalePerDivData.Value) * MIN_X_SLICES) / m_engineVector.NumValidPoints + xStart;
				}
				else
				{
					xStop = MIN_X_SLICES * (m_stopFreqUI.Value - m_startFreqUI.Value) / m_engineVector.NumValidPoints + xStart;
				}
				fixedXstart = xStart;
				fixedXStop = xStop;
				return true;
			}

			fixedXstart = xStart;
			fixedXStop = xStop;

			return false;
		}

		/// <summary>
		/// Converts the two times to slot indices, orders them and sets the zoom bottom (at least
		/// slot 1) and slice count (at least one, at most the grid height), moving the bottom down
		/// so the range ends within the valid slots. For example indices 30 and 80 with 100 valid
		/// slots and a 200-pixel grid give bottom 30 and 50 slices, published as 30 to 80.
		/// </summary>
		public void SetVerticalZoomBoundaries(double yStart, double yStop)
		{
			IsZoomed = true;
			int startIndex = Convert.ToInt32(GetMarkerZIndexFromTime(yStart));
			int stopIndex = Convert.ToInt32(GetMarkerZIndexFromTime(yStop));
			if (startIndex > stopIndex)
			{
				int selectionReplacement = startIndex;
				startIndex = stopIndex;
				stopIndex = selectionReplacement;
			}

			//if the go zoom call is the results of a go to zoom then the startIndx should be 0 and
			//the  stopTime should be 0 so we need to catch this case and start zooming at the
			//bottom of the spectrogram which is 1
			if (yStart == yStop && yStart == 0.0)
			{
				ZoomBottom = 1;
			}
			else
			{
				ZoomBottom = Math.Max(1, startIndex);  // Start displaying data from data index 1
			}
			var numSlices = Math.Max(MIN_Y_SLICES, stopIndex - startIndex);
			if ((ZoomBottom + numSlices) > m_engineVector.NumValidSlots)
			{
				ZoomBottom = m_engineVector.NumValidSlots - numSlices;
			}
			ZoomSlices = Math.Min(m_vsaDrawEngineCtl.HeightGridRectangle, numSlices);

			m_displayTraceMax[_gramIndex].Value = ZoomBottom + ZoomSlices;
			m_displayTraceMin[_gramIndex].Value = ZoomBottom;
		}

		public double GetFocusXValue()
		{
			return m_focusXValue;
		}

		public double GetFocusZPosition()
		{
			return m_focusZPosition;
		}

		public void ReleaseResources()
		{
			m_vsaDrawEngineCtl.Traces.ReleaseResources();
		}

		/// <summary>
		/// Sets default X margins to value passed in.
		/// </summary>
		/// <param name="leftMargin">Margin on left side of graph.</param>
		/// <param name="rightMargin">Margin on right side of graph.</param>
		public void SetXMarginDefault(int leftMargin, int rightMargin)
		{
			m_vsaDrawEngineCtl.SetXMarginDefault(leftMargin, rightMargin);
		}

		/// <summary>
		/// Raised through HeightChanged by OnResize.
		/// </summary>
		public void SyncTracePositionOnResize(object sender, EventArgs e)
		{
			UpdateTracePositions(false);
		}

		/// <summary>
		/// Rounds the position to a slot number, then moves a negative position up one and a
		/// position above the row limit down one; for example 205.3 with limit 201 becomes 204.
		/// </summary>
		public void SetDisplayTraceFromYPosition(double yPosition)
		{
			int trace = Convert.ToInt32(yPosition);
			if (yPosition < 0)
			{
				++trace;
			}
			else if (yPosition > m_limitTraceStorageUpdateValue)
			{
				--trace;
			}
			m_traceMarker[_gramIndex].Value = trace;
		}

		/// <summary>
		/// Moves the position of the data reference line by the number of slices x pixels it has been moved.
		/// </summary>
		/// <param name="deltaPosition">Double indicating amount of pixels the data line has been moved.</param>
		public void MoveDataReference(double deltaPosition)
		{
			// Zoomed, pixels become slices by integer pixels per scan, at least one in the
			// direction of motion; a 200-pixel grid with 50 scans gives 4 pixels per scan, so 10
			// pixels move 2 slices and 2 pixels move 1.
			var fixedDeltaPosition = Convert.ToInt32(Math.Round(deltaPosition));
			if (IsZoomed)
			{
				fixedDeltaPosition = Math.Sign(deltaPosition) *
					Math.Max(Math.Abs(fixedDeltaPosition) /
						(m_vsaDrawEngineCtl.HeightGridRectangle /
							m_vsaDrawEngineCtl.MaxScans), 1);
			}
			int newDataReference = m_bottomReferenceDataIdx + fixedDeltaPosition;
			int newMax = m_bottomReferenceDataIdx + SlicesOnScreen;
			// Clamps the move: not below the lowest marker, no move when the current window
			// already runs past the valid slots or the top is negative, and a move past the newest
			// slot pins the window top there.
			if (newDataReference < m_minTraceMarkerIndex)
			{
				newDataReference = m_minTraceMarkerIndex;
			}
			else if (m_topDataIdx < 0 || m_engineVector.NumValidSlots - 1 < newMax)
			{
				newDataReference = m_bottomReferenceDataIdx;
			}
			else if (m_engineVector.NumValidSlots - 1 < newDataReference + SlicesOnScreen)
			{
				newDataReference = m_engineVector.NumValidSlots - 1 - SlicesOnScreen < 0 ? m_bottomReferenceDataIdx : m_engineVector.NumValidSlots - 1 - SlicesOnScreen;
			}

			if (newDataReference != m_bottomReferenceDataIdx)
			{
				// the goal is to move the BOTTOM of the graph, not the top; 
				// so if we are moving the graph by x, bottom should have same amount.
				if (IsZoomed)
				{
					m_topDataIdx = m_topDataIdx + (newDataReference - m_bottomReferenceDataIdx);
				}
				m_bottomReferenceDataIdx = ZoomBottom = newDataReference;

				// needed to keep consistency within the spectrogram cache:
				// to align the trace to the middle of the cache we need to load one extra line in either
				// direction, this will keep the next draw slightly off by a line but we are re-loading only 3 lines
				// and not the whole cache as we do if we don't have this here
                lock (Keysight.SA.Data.DataObject.SyncRoot)
                {
                    lock (((GPSAMeasurement) m_meas).Engine)
                    {
                        m_engineVector.LoadBlockOfArrays(0, newMax + 2 * fixedDeltaPosition); // 2x to do the above, i.e. to push things up/down 1 line's worth
                    }
                }
				// cause the update on the next drawing
				m_updateReferencePosition = true;
				++m_numOfReferenceUpdates;
			}
		}

		/// <summary>
		/// Pans the X range by a pixel distance as a fraction of the grid width; a 500-pixel grid,
		/// 50 pixels and a 100 MHz range shift by 10 MHz. Limited grams do not pan, and a range
		/// already beyond the data edge does not move further that way. The moved range keeps its
		/// width at the edges.
		/// </summary>
		public void TranslateX(double deltaPosition)
		{
			if (_gramType == StoredGramType.LimitedSpectrogram || _gramType == StoredGramType.LimitedPowergram)
			{
				return;
			}
			double increment = deltaPosition / m_vsaDrawEngineCtl.WidthGridRectangle;

            double xStart = IsZoomed ? ZoomLeft : m_startX;
			double xStop = IsZoomed ? ZoomRight : m_stopX;
			if ((xStart < m_engineVector.X[0] && deltaPosition < 0) || (xStop > m_engineVector.X[m_engineVector.NumValidPoints - 1] && deltaPosition > 0))
			{
				return;
			}
			double rangeX = (xStop - xStart);
			var offsetX = increment * rangeX;
			var newStartX = xStart + offsetX;
			var newStopX = xStop + offsetX;

			if (newStartX < m_engineVector.X[0] && deltaPosition < 0)
			{
				newStartX = m_engineVector.X[0];
				newStopX = newStartX + rangeX;
			} 
			if (newStopX > m_engineVector.X[m_engineVector.NumValidPoints - 1] && deltaPosition > 0)
			{
				newStopX = m_engineVector.X[m_engineVector.NumValidPoints - 1];
				newStartX = newStopX - rangeX;
			}
            // Zoomed panning changes only the zoom bounds; otherwise it writes the measurement's X
            // setting and the new range returns through the parameter handlers.
            if(IsZoomed)
            {
                ZoomLeft = newStartX;
                ZoomRight = newStopX;
            }
            else
            {
				if (_gramType == StoredGramType.Powergram || _gramType == StoredGramType.LimitedPowergram)
				{
					_pvtXRefLevelData.Value = newStartX;
				}
				else
				{
					// The X range here is stored without the frequency offset; the center frequency
					// setting includes it.
					_centerFreqUI.Value = newStartX + ((newStopX - newStartX) / 2) + m_freqOffsetUI.Value;
				}
            }			
		}

		/// <summary>
		/// Keeps the row limit at grid height + 1 and raises HeightChanged when anyone listens.
		/// </summary>
		protected virtual void OnResize(object sender, EventArgs e)
		{
			if (m_traceMarker != null)
			{
				m_limitTraceStorageUpdate.Value = m_vsaDrawEngineCtl.CurrentGridHeight + 1;
				if (HeightChanged != null)
				{
					HeightChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Marks the size change for DrawResults and updates the row limit from the proposed
		/// height.
		/// </summary>
		protected virtual void OnProposedSizeChange(object sender, EventArgs e)
		{
			int proposedHeight = m_vsaDrawEngineCtl.ProposedGridHeight;
			m_sizeChanged = true;
			if (m_limitTraceStorageUpdate != null && proposedHeight != m_limitTraceStorageUpdate.Value)
			{
				m_limitTraceStorageUpdate.Value = proposedHeight + 1;
			}
		}

		/// <summary>
		/// Detaches events, then frees the two native row buffers and clears the references so a
		/// second call does nothing to them.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// We can now disconnect your event handlers by calling your DisconnectEvents method.
				DisconnectEvents();

				if (m_emptyAmp != null)
				{
					m_emptyAmp.Dispose();
				}
				m_emptyAmp = null;

				if (m_tempAmp != null)
				{
					m_tempAmp.Dispose();
				}
				m_tempAmp = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion
		#endregion
		#region Private methods
		/// <summary>
		/// With the default true the window is anchored on the trace marker; false treats the call
		/// as a scroll position change that may leave the marker off screen.
		/// </summary>
		protected void UpdateTracePositions(bool traceMarkerBased = true)
		{
			SetManualScan(false, false);
			ScrollSlots(false, !traceMarkerBased, !traceMarkerBased);
			UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
		}

		/// <summary>
		/// In linear mode converts dBm to volts rms using the Impedance parameter; without that
		/// parameter the target row is left as it was. Otherwise copies the values.
		/// </summary>
		private void ConvertYArray(DoubleArray yFrom, DoubleArray yTo, int length)
		{
			if (m_yScaleTypeValue == (int)TraceType.Linear)
			{
				IImpedanceParameter impParam = m_data["Impedance"] as IImpedanceParameter;
				if (impParam != null)
				{
					double impedance = impParam.Value;
					for (int i = 0; i < length; i++)
					{
						yTo[i] = ConvertAmplitudeAndPower.DbmToVrms(yFrom[i], impedance);
					}
				}
			}
			else
			{
				for (int i = 0; i < length; i++)
				{
					yTo[i] = yFrom[i];
				}
			}
		}

		/// <summary>
		/// Skipped while the control is disposing. Resets the control, buffer, frame index and scan
		/// counters, puts the window bottom back at the lowest marker, sets the Y range to 1
		/// through grid height + 1 and rescrolls. Limited grams and syncFreqOffset re-read the
		/// frequency offset first.
		/// </summary>
		protected virtual void ClearScans(bool syncFreqOffset = false)
		{
			if (!m_vsaDrawEngineCtl.Disposing)
			{
                if (m_freqOffsetUI != null & (syncFreqOffset || !_allowPanX))
                {
                    OnFreqOffsetChanged(this, EventArgs.Empty);
                }

				m_vsaDrawEngineCtl.Clear();
				m_vsaDrawEngineCtl.MapRefPosition = 0;
				m_nextIndex = 0;
				m_updateReferencePosition = false;

				m_graphVector.ClearScans();

				ZoomBottom = m_bottomReferenceDataIdx = m_minTraceMarkerIndex;
				AdjustYRange(1, m_vsaDrawEngineCtl.HeightGridRectangle + 1);
				ScrollSlots(false, true, true);

				if (IsZoomed) { m_vsaDrawEngineCtl.LastScan = _maxScans; }
                UpdateVisibleEdges(m_topDataIdx, m_bottomReferenceDataIdx);
				m_scanAccumulator = 0;
				m_prevScanAccumulator = 0;
			}
		}

		/// <summary>
		/// Leaves refill mode and empties the buffer and control, so the following draws fill the
		/// history again from m_nextIndex.
		/// </summary>
		protected virtual void ReDrawScans()
		{
			m_refillSpectrogram = false;
			m_graphVector.ClearScans();
			m_vsaDrawEngineCtl.Clear();
		}

        /// <summary>
        /// Under the data and engine locks, writes one NaN row per valid slot but one, then enters
        /// refill mode with counters reset, so later frames overwrite those placeholder rows in
        /// place.
        /// </summary>
        protected void FillInSpectrogramWithEmptyData()
        {
            lock (Keysight.SA.Data.DataObject.SyncRoot)
            {
                lock (((GPSAMeasurement) m_meas).Engine)
                {
                    // The NaN row is reused until the engine's storage width outgrows it.
                    if (m_emptyAmp == null || m_emptyAmp.Length < m_engineVector.MaxStorageWidth)
                    {
                        m_emptyAmp = new DoubleArray(m_engineVector.MaxStorageWidth);
                        // Fill In m_emptyAmp with NaN
                        for (int i = 0; i < m_emptyAmp.Length; i++)
                        {
                            m_emptyAmp[i] = double.NaN;
                        }
                    }

                    DrawSpectrogram(0, m_engineVector.NumValidSlots - 1, true);

                    m_refillSpectrogram = true;
                    m_scanAccumulator = 0;
                    m_prevScanAccumulator = 0;
                    m_nextIndex = 0;
                }
            }
        }

        /// <summary>
        /// Places the trace marker line in pixels. Unzoomed, each slot is one pixel up from the
        /// grid bottom: bottom 400, marker 30 and window bottom 10 give 380. Zoomed, slots are
        /// scaled by grid height over MaxScans: 200 pixels and 50 scans give 400 - 20/50*200 = 320.
        /// </summary>
        protected void SetTraceMarker(int upperOffset)
		{
			if (m_vsaDrawEngineCtl != null && m_traceMarker != null)
			{
				// if a valid value hasn't been set, then we must turn off all markers
				int traceMarkerOffset = m_traceMarker[_gramIndex].Value != 0 ? 0 : 1;
				int top = m_vsaDrawEngineCtl.TopGridRectangle;
				int bottom = m_vsaDrawEngineCtl.BottomGridRectangle + traceMarkerOffset;
				float pos;
				if (IsZoomed)
				{
					pos = m_vsaDrawEngineCtl.BottomGridRectangle - ((1.0f * (m_traceMarker[_gramIndex].Value - m_bottomReferenceDataIdx)) / m_vsaDrawEngineCtl.MaxScans * m_vsaDrawEngineCtl.HeightGridRectangle);
				}
				else
				{
					pos = m_vsaDrawEngineCtl.BottomGridRectangle - (m_traceMarker[_gramIndex].Value - m_bottomReferenceDataIdx);
				}
				if (pos >= top - upperOffset || pos <= bottom)
				{
					m_vsaDrawEngineCtl.TraceMarkerPosition = pos;
				}
			}
		}

		/// <summary>
		/// Converts a pixel row to a slot index: grid bottom less the distance from the grid top,
		/// divided when zoomed by pixels per scan (at least 1), plus the window bottom. With clip
		/// set the result is held to 1 through NumValidSlots.
		/// </summary>
		public double GetMarkerZIndexFromPosition(double position, bool clip = false)
		{
			int startFrom = Convert.ToInt32(position);
			// Drawing engine is top down.  Increment trace marker for data moving down to bottom if more available
			double zIndex = m_vsaDrawEngineCtl.BottomGridRectangle - (startFrom - m_vsaDrawEngineCtl.TopGridRectangle);
			if (IsZoomed)
			{
				zIndex /= Math.Max((1.0 * m_vsaDrawEngineCtl.HeightGridRectangle) / m_vsaDrawEngineCtl.MaxScans, 1);
			}
			double truezIndex = m_bottomReferenceDataIdx + zIndex;
			if (clip)
			{
				truezIndex = Math.Min(Math.Max(1, truezIndex), m_engineVector.NumValidSlots);
			}
			return truezIndex;
		}

		/// <summary>
		/// Start time of a slot, with NaN reported as 0.
		/// </summary>
		public double GetTimeFromMarkerZIndex(int index)
		{
            double time = m_engineVector.StartTimeForSlot(index);
			if (double.IsNaN(time))
			{
				return 0.0;
			}
			return time;
		}

		public int GetPositionFromTime(double time)
		{
			return Convert.ToInt32(GetPositionFromMarkerZIndex(GetMarkerZIndexFromTime(time)));
		}

		/// <summary>
		/// Inverse of GetMarkerZIndexFromPosition: the slot offset from the window bottom, scaled
		/// when zoomed, is subtracted from grid bottom plus grid top.
		/// </summary>
		public double GetPositionFromMarkerZIndex(double zIndex)
		{
			var zeroPoint = Convert.ToInt32(zIndex);
			double result = zeroPoint - m_bottomReferenceDataIdx;
			if (IsZoomed)
			{
				result *= Math.Max((1.0 * m_vsaDrawEngineCtl.HeightGridRectangle) / m_vsaDrawEngineCtl.MaxScans, 1);
			}
			double position = (m_vsaDrawEngineCtl.BottomGridRectangle + m_vsaDrawEngineCtl.TopGridRectangle) - result;
			return position;
		}

		/// <summary>
		/// Finds the Z line for a time, then maps it to a slot index.
		/// </summary>
		public double GetMarkerZIndexFromTime(double time)
		{
			int indexForZLine = m_engineVector.FindIndexOfZ(time);
			if (double.IsNaN(indexForZLine))
			{
				return -1;
			}
			return m_engineVector.GetTimeSlotIndex(indexForZLine);
		}

		protected void AdjustYRange(int min, int max)
		{
			m_vsaDrawEngineCtl.SetUpYRange(min, max);
		}

		/// <summary>
		/// Publishes the window to DisplayTraceMax and DisplayTraceMin for this gram; when zoomed
		/// the zoom bottom follows the new bottom.
		/// </summary>
		protected void UpdateVisibleEdges(double topIndex, double bottomIndex)
		{
			int i = _gramIndex;
			m_displayTraceMax[i].Value = topIndex;
			m_displayTraceMin[i].Value = bottomIndex;
			if (IsZoomed)
			{
				ZoomBottom = (int)bottomIndex;
			}
		}
		#endregion
		#region Properties and accessors
        public DataVector DataVector { get { return m_dataVector.DataVector; } }

		public IBooleanParameter ScreenAnnotState
		{
			get { return m_screenAnnotState; }
		}

		/// <summary>
		/// Setting the marker writes the parameter and re-anchors the window on it.
		/// </summary>
		public virtual int TraceMarker
		{
			get { return m_traceMarker[_gramIndex].Value; }
			set
			{
				if (m_traceMarker != null)
				{
					m_traceMarker[_gramIndex].Value = value;
					UpdateTracePositions();
				}
			}
		}

		public virtual double MarkerTimeQuery
		{
			get { return m_traceMarkerTimeQuery[_gramIndex].Value; }
		}

        public bool ShowGraphMarginAnnotation
        {
            // Without a control, annotation is reported as shown and sets are ignored.
            get { return m_vsaDrawEngineCtl == null ? true : m_vsaDrawEngineCtl.ShowGraphMarginAnnotation; }
            set
            {
                if (m_vsaDrawEngineCtl != null)
                {
                    m_vsaDrawEngineCtl.ShowGraphMarginAnnotation = value;
                }
            }
        }

		public double DisplayTracePosition
		{
			get { return m_vsaDrawEngineCtl == null ? 0 : Convert.ToDouble(m_vsaDrawEngineCtl.TraceMarkerPosition); }
		}

		public double TraceMarkerMin
		{
			get { return m_traceMarker[_gramIndex].MinValue; }
		}

		public double TraceMarkerMax
		{
			get { return m_traceMarker[_gramIndex].MaxValue; }
		}

		public double Height
		{
			get { return m_vsaDrawEngineCtl.HeightGridRectangle; }
		}

		/// <summary>
		/// Gates the pause-time suspension and NaN refill; true unless set otherwise.
		/// </summary>
		public bool DoPlayback
		{
			get
			{
				return m_doPlayback;
			}
			set
			{
				m_doPlayback = value;
			}
		}

		bool m_doPlayback = true;

		#endregion
	}
}
