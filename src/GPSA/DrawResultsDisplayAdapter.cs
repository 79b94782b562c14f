using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Common.PlatformSupport;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UnitConversions;
using Keysight.NativeMemory.Arrays;
using Keysight.SA.Data;
using Agilent.SA.PlatformInterfaces;
using DataObject = Keysight.SA.Data.DataObject;
using MarkerMode = Agilent.SA.UI.MarkerMode;
using ScaleType = Agilent.SA.Graph.ScaleType;
#pragma warning disable 67

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// This class is the Adapter for the DrawResults display.
    /// Clients should call DrawResults whenever a display refresh is required.
    /// </summary>
    public class DrawResultsDisplayAdapter
    {
        /// <summary>
        /// Manages the parameter event connections of this adapter.
        /// </summary>
        EventConnectionManager m_eventConnectionManager;

        /// <summary>
        /// The measurement associated with the display adapter.
        /// </summary>
        protected GPSAMeasurement m_gpsaMeas;

        /// <summary>
        /// The data dictionary associated with the measurement.
        /// </summary>
        protected IDataDictionary m_data;

        /// <summary>
        /// The display associated with this adapter
        /// </summary>
        protected GPSADisplay m_display;

        /// <summary>
        /// Y trace data scaled to be in same units as display
        /// </summary>
        private DoubleArray[] m_scaledYTraceData;

        protected IBooleanParameter m_displayEnable;

        /// <summary>
        /// The ndB Value parameter tied to the ndB point display
        /// </summary>
        private IRelativeAmplitudeParameter m_ndbValue;

        /// <summary>
        /// The ndB Result parameter tied to the ndB point display
        /// </summary>
        private ITimeFreqParameter m_ndbResult;

        protected Boolean m_isSubscribed;
        private IEnumParameterArray m_markerMode;
        private IIntParameter m_selectedCorr;
        private IIntParameter m_mpaSelectedCorr;
        private IIntParameter m_sweepPoints;
        private IBooleanParameter m_useMPAdapter;
        private IBooleanParameter m_clearedTraceParm;

        /// <summary>
        /// A reference to the trace number display state
        /// </summary>
        private IIntParameterArray _traceNumberDisplayTrace;
        private IIntParameter m_selectTraceDisplayOnly;

        /// <summary>
        /// Flag ralated to the _fastTrace flag in XSADrawEngine
        /// </summary>
        protected bool m_traceUpdate;
        protected bool m_driTraceUpdate;
        protected int m_maxPoints;
        protected bool m_clearedTrace;
        protected bool m_doLastUpdate;

        /// <summary>
        /// a flag to do the last update because of selected trace order change
        /// </summary>
        protected bool m_traceDisplayOrderOnly;

        /// <summary>
        /// List of traces to be displayed.
        /// </summary>
        private List<int> m_relatedTraces;

        private GpsaViewType m_adapterType;
        private IBooleanParameter m_traceZoomOn;
        private IBooleanParameter m_traceZoomState;
        private IFrequencyParameter m_zoomCF;
        private IFrequencyParameter m_zoomSpan;
        private ITimeParameter m_zoomCenterTime;
        private ITimeParameter m_zoomTime;
        private IIntParameter m_zoomPoints;
        private IFrequencyParameter m_freqOffset;
        private IFrequencyParameter m_cf;
        private IFrequencyParameter m_span;
        private IBooleanParameter m_zoneSpanViewOn;
        private IBooleanParameter m_recallState;

        private IBooleanParameter m_noSpectrogramMarkers;
        private GpsaDataInjector m_gpsaDataInjector;
        private GpsaEngine m_engine;

        /// <summary>
        /// Delegate so presenters may subscribe to data available event.
        /// </summary>
        public event Action ResultDataUpdated;

        //=======================================================================

        public DrawResultsDisplayAdapter(IMeasurement theMeas, GPSADisplay theDisplay)
        {
            Initialize(theMeas, theDisplay, GpsaViewType.SpecAn);
        }

        /// <summary>
        /// Alternate Constructor: Take in GpsaViewType.
        /// </summary>
        public DrawResultsDisplayAdapter(IMeasurement theMeas, GPSADisplay theDisplay, GpsaViewType viewType)
        {
            Initialize(theMeas, theDisplay, viewType);
        }

        //=======================================================================

        private void Initialize(IMeasurement theMeas, GPSADisplay theDisplay, GpsaViewType viewType)
        {
            m_gpsaMeas = (GPSAMeasurement)theMeas;
            m_engine = m_gpsaMeas.Engine;
            m_data = m_gpsaMeas.DataDictionary;
            m_display = theDisplay;
            m_adapterType = viewType;
            m_gpsaDataInjector = m_data.SafeGet<GpsaDataInjector>("GpsaDataInjector");

            m_eventConnectionManager = new EventConnectionManager();
            InitializeDataObjects();
            // Do this even if we don't subscribe to any events
            InitializeTraces();
            InitializeEvents();
        }

        //=======================================================================

        private void InitializeDataObjects()
        {
            m_clearedTraceParm = m_data.SafeGet<IBooleanParameter>("ClearedTrace");
            m_displayEnable = m_data.SafeGet<IBooleanParameter>("DisplayEnable");
            m_ndbValue = m_data.SafeGet<IRelativeAmplitudeParameter>("NdBValue");
            m_ndbResult = m_data.SafeGet<ITimeFreqParameter>("NdBResult");
            // The ndB labels take their text from FormatedString, which UpdateMarkersYScale sets
            // from the parameter values.
            for (int i = 0; i < m_display.NdBPts.Count; i++)
            {
                m_display.NdBPts.Items[i].Label1.UseExternalFormat = true;
                m_display.NdBPts.Items[i].Label2.UseExternalFormat = true;
            }
            m_selectedCorr = m_data.SafeGet<IIntParameter>("AmpcorSelected");
            m_mpaSelectedCorr = m_data.SafeGet<IIntParameter>("MPAdapterAmpcorSelected");
            m_sweepPoints = m_data.SafeGet<IIntParameter>("Sweep Points");
            m_useMPAdapter = m_data.SafeGet<IBooleanParameter>("Multiport Adapter Used");
            m_traceZoomOn = m_data.SafeGet<IBooleanParameter>("TraceZoom");
            m_traceZoomState = m_data.SafeGet<IBooleanParameter>("TraceZoomState");
            m_zoomCF = m_data.SafeGet<IFrequencyParameter>("TraceZoomCF");
            m_zoomSpan = m_data.SafeGet<IFrequencyParameter>("TraceZoomSpan");
            m_zoomCenterTime = m_data.SafeGet<ITimeParameter>("TraceZoomCenterTime");
            m_zoomTime = m_data.SafeGet<ITimeParameter>("TraceZoomTime");
            m_zoomPoints = m_data.SafeGet<IIntParameter>("TraceZoomPoints");
            m_cf = m_data.SafeGet<IFrequencyParameter>("Center Frequency");
            m_span = m_data.SafeGet<IFrequencyParameter>("Span");
            m_freqOffset = m_data.SafeGet<IFrequencyParameter>("Frequency Offset");
            m_zoneSpanViewOn = m_data.SafeGet<IBooleanParameter>("ZoneSpanViewOn");
            m_recallState = m_data.SafeGet<IBooleanParameter>("Recall");
            // This parameter may be missing from the dictionary, so a plain indexer with a cast is
            // used and a default of false is supplied when it is absent.
            m_noSpectrogramMarkers = m_data["NoSpectrogramMarkers"] as IBooleanParameter;
            if (m_noSpectrogramMarkers == null)
                m_noSpectrogramMarkers = new BooleanParameter {Key = "NoSpectrogramMarkers", DefaultValue = false};

            m_markerMode = m_data.SafeGet<IEnumParameterArray>("MarkerMode");
            _traceNumberDisplayTrace = m_data.SafeGet<IIntParameterArray>("TraceNumberDisplayTraces");

            m_selectTraceDisplayOnly = m_data.SafeGet<IIntParameter>("SelectedTraceDisplayOnly");
        }

        //=======================================================================

        /// <summary>
        /// Provide a way to hook up extended event handlers.
        /// </summary>
        private void InitializeEvents()
        {
            m_eventConnectionManager.Add(m_clearedTraceParm, OnClearedTrace);

            // also connect to data touch callbacks for clear max
            m_eventConnectionManager.AddToDataTouched(m_clearedTraceParm, OnClearedTrace);

            // connection to display enabled state
            m_eventConnectionManager.Add(m_displayEnable, OnDisplayValueChanged);

            // Runs the handler once at construction so a display that is already enabled starts in
            // the same state it would reach after a change event.
            OnDisplayValueChanged(this, EventArgs.Empty);

            var yScale = m_data.SafeGet<IEnumParameter>("Y Scale Type");
            m_eventConnectionManager.Add(yScale, HandleYScaleChanged);

            var impedance = m_data.SafeGet<IImpedanceParameter>("Impedance");
            // Need to recalculate limits on impedance change even if Y scale is in dBm.
            m_eventConnectionManager.Add(impedance, HandleYScaleChanged);

            m_eventConnectionManager.Add(m_traceZoomOn, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_traceZoomState, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_zoomCF, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_zoomSpan, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_zoomPoints, TraceZoomRegionChanged);

            m_eventConnectionManager.Add(m_cf, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_span, TraceZoomRegionChanged);

            m_eventConnectionManager.Add(m_zoomTime, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_zoomCenterTime, TraceZoomRegionChanged);
            m_eventConnectionManager.Add(m_recallState, OnRecallState_AfterValueChanged);

            m_eventConnectionManager.Add(m_selectTraceDisplayOnly, SelectTraceNumDisplayChanged);
        }

        //=======================================================================
        protected virtual void InitializeTraces()
        {
            // need to limit data that is drawn by using _fastTrace flag 
            m_display.IsRefreshOnChanged = false;

            int i;
            int j;

            if (m_gpsaMeas.Engine != null)
            {
                // Get the current data from the measurement via the engine
                for (i = 0; i < m_gpsaMeas.Engine.UserTraces.Length; i++)
                {
                    m_display.Traces[i].On = m_gpsaMeas.Engine.UserTraces[i].Display;

                    // A trace that the engine does not update is shown in view mode, which keeps
                    // its last data on screen.
                    m_display.Traces[i].ViewMode = !(m_gpsaMeas.Engine.UserTraces[i].Update);

                    m_display.Traces[i].Update(m_gpsaMeas.Engine.UserTraces[i].Result.X, m_gpsaMeas.Engine.UserTraces[i].Result.Y,
                         m_gpsaMeas.Engine.UserTraces[i].Result.NumPoints, m_gpsaMeas.Engine.UserTraces[i].Result.NumPoints);
                }

                // Initialize limit traces
                for (i = 0; i < m_gpsaMeas.Engine.LimitHandler.Length; i++)
                {
                    // The limit, margin and extrema trace banks all start at their own offsets and
                    // have the same length as LimitHandler; only the limit trace is given a
                    // visible name.
                    m_display.Traces[i + m_display.LimitTraceStartIndex].Label.Name = "Limit " + (i + 1).ToString();
                    m_display.Traces[i + m_display.MarginTraceStartIndex].Label.Name = "";
                    m_display.Traces[i + m_display.LimitExtremaStartIndex].Label.Name = "";
                    m_display.Traces[i + m_display.MarginExtremaStartIndex].Label.Name = "";
                }

                // Initialize AmpCor Trace
                m_display.Traces[m_display.AmpcorTraceIndex].Label.Name = "AmpCor";
            }

            // All spectrum traces start out as related, so no marker is switched off by
            // UpdateMarkers until a client narrows RelatedTraces.
            int numSpectrumTraces = (int)m_data["NUM_SPECTRUM_TRACES"];

            m_relatedTraces = new List<int>();
            for (j = 0; j < numSpectrumTraces; j++)
            {
                m_relatedTraces.Add(j);
            }
        }

        //=======================================================================
        /// <summary>
        /// Draw the display results.
        /// </summary>
        public void DrawResults()
        {
            UpdateDisplayData();
            m_display.DrawResults();
        }

        //=======================================================================

        public virtual void ConnectEvents()
        {
            m_eventConnectionManager.ConnectEvents();
            // ResultsChanged is wired directly rather than through the connection manager, so
            // DisconnectEvents has to remove it by hand.
            m_gpsaMeas.Engine.ResultsChanged += RepaintScreen;
        }


        //=======================================================================
        public virtual void DisconnectEvents()
        {
            // Returning here when not connected means a second DisconnectEvents call never
            // unsubscribes ResultsChanged twice.
            if (!m_eventConnectionManager.IsConnected)
                return;

            m_eventConnectionManager.DisconnectEvents();
            m_gpsaMeas.Engine.ResultsChanged -= RepaintScreen;
        }

        //=======================================================================
        public void ForceUpdate()
        {
            // Locks are taken in the same order as in RepaintScreen and UpdateDisplayData.
            lock (DataObject.SyncRoot)
            lock (m_engine)
            {
                // These flags force UpdateDisplayData past its "nothing changed" exit and past the
                // disconnected check. They are cleared at the end, so only this single pass is
                // forced.
                m_doLastUpdate = true;
                m_traceUpdate = true;
                m_display.ForceTraceUpdate = true;
                // The empty EventArgs is not a DataChangeEventArgs, so this call returns early and
                // changes no flag.
                RepaintScreen(this, EventArgs.Empty);
                // Uses the configured sweep point count so that a trace left longer by an earlier
                // sweep setting is cleared when it is redrawn.
                m_maxPoints = m_sweepPoints.Value;
                DrawResults();
                m_doLastUpdate = false;
                m_traceUpdate = false;
                m_display.ForceTraceUpdate = false;
            }

        }

        //=======================================================================
        public void ReleaseResources()
        {
            // The display trace buffers are released first, then the native scaled buffers; after
            // this, HandleYScaleLinTrace allocates new buffers.
            m_display.Traces.ReleaseResources();
            // clean up our internal buffers
            if (m_scaledYTraceData != null)
            {
                for (int i = 0; i < m_scaledYTraceData.Length; i++)
                {
                    m_scaledYTraceData[i].Dispose();
                    m_scaledYTraceData[i] = null;
                }
                m_scaledYTraceData = null;
            }
        }

        /// <summary>
        /// Get or Set List of related traces.
        /// </summary>
        public List<int> RelatedTraces
        {
            get { return m_relatedTraces; }
            set { m_relatedTraces = value; }
        }

        //=======================================================================
        void OnDisplayValueChanged(object sender, System.EventArgs e)
        {
            if (m_displayEnable.Value)
            {
                // turned ON - update whole screen
                RepaintScreen(this, null);
            }
        } 

        //=======================================================================
        /// <summary>
        /// Handle the y scale type changing.
        /// </summary>
        /// <param name="sender">The originator.</param>
        /// <param name="e">The arguments.</param>
        protected virtual void HandleYScaleChanged(object sender, System.EventArgs e)
        {
            var limitHandler = m_engine.LimitHandler;
            for (int i = 0; i < limitHandler.Length; i++)
            {
                if (limitHandler[i].On)
                {
                    // Only limits that are on are marked; UpdateLimitLines then redraws those
                    // marked limits in the new scale.
                    limitHandler[i].Changed = true;
                }
            }
            RepaintScreen(this, null);
        }

        //=======================================================================
        void RepaintScreen(object sender, EventArgs e)
        {
            if (!Thread.CurrentThread.IsAlive)
            {
                return;
            }
            // After DisconnectEvents, engine results are ignored unless ForceUpdate has set
            // m_doLastUpdate for one final draw.
            if (!m_eventConnectionManager.IsConnected && !m_doLastUpdate)
            {
                return;
            }


            // A null argument, as passed by OnDisplayValueChanged and HandleYScaleChanged, asks for
            // the whole screen, so the next UpdateDisplayData redraws the traces. Any other args
            // that are not DataChangeEventArgs leave every flag untouched.
            if (e == null)
            {
                m_traceUpdate = true;
                return;
            }

            var dataChangeEvent = e as GpsaEngine.DataChangeEventArgs;
            if (dataChangeEvent == null)
            {
                return;
            }
            // Both the global data lock and the engine lock are taken, in this order; ForceUpdate
            // and UpdateDisplayData take them in the same order, so keep it to avoid a deadlock
            // between the event thread and the draw thread.
            lock (DataObject.SyncRoot)
            lock (m_gpsaMeas.Engine)
            {
                m_traceUpdate = true;
                UserTrace[] traces = m_gpsaMeas.Engine.UserTraces;
                // Max over the engine's user traces throws if the array is empty, so at least one
                // user trace is assumed here.
                int totalPoints = traces.Select(userTrace => userTrace.Result.NumValidPoints).Max();

                // Keep track of max number of points, so traces can be cleared due to Sweep points changes.
                
                m_maxPoints = Math.Max(m_maxPoints, totalPoints); 

                // Repaint only on traces
                if (dataChangeEvent.ChangedData != GpsaEngine.Data.Traces)
                {
                    // Any other data change leaves m_traceUpdate set to true, so the next
                    // UpdateDisplayData redraws the traces.
                    return;
                }

                // Regular trace update
                m_driTraceUpdate = true;
            }
        }

        //=======================================================================
        void OnClearedTrace(object sender, System.EventArgs e)
        {
            if (m_clearedTraceParm.Value)
            {
                m_clearedTrace = true;
            }
        }

        //=======================================================================
        void TraceZoomRegionChanged(object sender, System.EventArgs e)
        {
            if (m_traceZoomOn.Value || m_traceZoomState.Value)
            {
                m_traceUpdate = true;
            }
        }

        //=======================================================================
        void OnRecallState_AfterValueChanged(object sender, System.EventArgs e)
        {
            if (m_zoneSpanViewOn.Value && !m_recallState.Value)
            {
                m_traceUpdate = true;
            }
        }

        //=======================================================================
        /// <summary>
        /// Initiated only the update need for the order of the traces
        /// </summary>

        public void SelectTraceNumDisplayChanged(object sender, System.EventArgs e)
        {
            m_traceDisplayOrderOnly = true;
            m_display.DirtyFlag = true;
        }

        //=======================================================================
        private void UpdateDisplayData()
        {
            if (!m_eventConnectionManager.IsConnected && !m_doLastUpdate)
            {
                return;
            }

            // The limits, amplitude correction and trace order are updated on every pass; the
            // heavier trace and marker update further down runs only when a flag asks for it.
            lock (DataObject.SyncRoot)
            {
                // Update
                lock (m_gpsaMeas.Engine)
                {
                    UpdateCfTriangles();
                    UpdateDisplayTraceOrder();
                    UpdateLimitLines();

                    if (m_useMPAdapter.Value)
                    {
                        UpdateMPAdapterAmpcorTrace(m_mpaSelectedCorr.Value);
                    }
                    else
                    {
                        UpdateAmpcorTrace(m_selectedCorr.Value);
                    }

                    // Only draw traces if one of the params that effects them has changed
                    if (!m_traceUpdate && !m_doLastUpdate)
                    {
                        return;
                    }

                    // The flag is cleared before the traces are drawn, so a change that sets it
                    // again while drawing causes another update on the next pass.
                    m_traceUpdate = false;
                    UpdateScaledYDisplayData();
                    UpdateMarkers();

                    // Update the results
                    m_display.UpdateResults(m_gpsaMeas.Engine.Markers, m_gpsaMeas.Engine.BandFunctions,
                        m_gpsaMeas.Engine.BandFunctionModes);

                    // Callbacks instead of eating CPU spinning the main loop
                    if (ResultDataUpdated != null)
                    {
                        // Subscribers are called while both locks are held, so a handler must not
                        // wait on a thread that needs these locks.
                        ResultDataUpdated();
                    }

                    // redraw
                    m_display.DirtyFlag = true;
                }
            }
        }

        //=======================================================================
        private void UpdateCfTriangles()
        {
            m_display.CfTriangleX = m_cf.Value;
        }

        //=======================================================================
        private void UpdateLimitLines()
        {
            var limitHandler = m_gpsaMeas.Engine.LimitHandler;
            var anyLimits = false;
            // The list of traces that carry a Y limit is rebuilt from scratch on every pass.
            m_display.ClearTraceNumWithYLimit(); // Empty the linked list

            for (int limitNum = 0; limitNum < limitHandler.Length; ++limitNum)
            {
                var limit = limitHandler[limitNum];
                // A pending trace update redraws every limit, so the limit lines follow a change
                // in zoom or scale.
                if (limit.Changed || m_traceUpdate)
                {
                    var spectrum = limit.Spectrum;
                    anyLimits = true; // clear out old limit lines
                    limit.Changed = false;
                    // The limit storage is resized to match the limit's own point count, which can
                    // differ from the sweep point count.
                    m_display.LimitAssignments(limitNum, spectrum.NumPoints); // Line based on size of limit lines, incase they get big.
                    // Log scale passes the engine arrays straight through; the linear branch works
                    // on converted copies so the engine's dBm data is never changed.
                    if (m_display.YScale != ScaleType.Lin)
                    {
                        m_display.SetLimitAssignments(limitNum, limit, spectrum.Y, limit.MarginY);
                        m_display.UpdateLimitLine(limitNum, limit, spectrum.Y, limit.MarginY);
                    }
                    else
                    {
                        // Convert dBm trace arrays into vrms trace arrays
                        double[] spectrumY = new double[spectrum.NumPoints];
                        double[] marginY = null;

                        ConvertYArray(spectrum.Y, spectrumY, spectrum.NumPoints);
                        // Margin lines are converted only when a margin is set (negative for an
                        // upper limit); otherwise null is passed for them.
                        if (limit.Margin != 0d)
                        {
                            marginY = new double[limit.MarginY.Length];
                            // NumPoints of the limit is used as the loop length, so MarginY has to
                            // hold at least that many points.
                            ConvertYArray(limit.MarginY, marginY, spectrum.NumPoints);
                        }

                        m_display.SetLimitAssignments(limitNum, limit, spectrumY, marginY);
                        m_display.UpdateLimitLine(limitNum, limit, spectrumY, marginY);
                    }
                }
            }

            if (anyLimits || m_traceUpdate)
            {
                m_display.UpdateLimitPassFail(m_gpsaMeas.Engine.LimitHandler);
                m_display.DirtyFlag = true;
            }
        }

        //=======================================================================
        /// <summary>
        /// Update the AmpcorTrace trace.
        /// </summary>
        private void UpdateAmpcorTrace(int selectedCorr)
        {
            IAmpcorHandler ampcorHandler;
            try
            {
                // If the sweep or handler cannot be reached, the amplitude correction trace is
                // left as it was.
                ampcorHandler = m_gpsaMeas.Engine.Sweep.AmpcorHandler;
            }
            catch (Exception)
            {
                return;
            }
            if (ampcorHandler == null)
            {
                return;
            }
            // selectedCorr counts from 1 while the handler index counts from 0. With no spectrum,
            // a single zero point is passed so that the display can still update state that does
            // not depend on a spectrum.
            if (ampcorHandler[(selectedCorr) - 1].Spectrum != null)
            {
                // Update non-Ampcor stuff, like CalArray enable state
                m_display.UpdateAmpcor(selectedCorr, ampcorHandler[selectedCorr - 1], ampcorHandler[selectedCorr - 1].Spectrum.Y);
            }
            else
            {
                m_display.UpdateAmpcor(selectedCorr, ampcorHandler[selectedCorr - 1], new double[1]);
            }
        }

        //=======================================================================
        /// <summary>
        /// Update the MPAdapterAmpcorTrace trace.
        /// </summary>
        private void UpdateMPAdapterAmpcorTrace(int selectedCorr)
        {
            IMPAdapterAmpcorHandler mpaAdapterAmpcorHandler;
            try
            {
                mpaAdapterAmpcorHandler = m_gpsaMeas.Engine.Sweep.MPAdapterAmpcorHandler;
            }
            catch (Exception)
            {
                return;
            }
            if (mpaAdapterAmpcorHandler == null)
            {
                return;
            }
            // Same indexing from 1 and the same single-point fallback as in UpdateAmpcorTrace.
            if (mpaAdapterAmpcorHandler[(selectedCorr) - 1].Spectrum != null)
            {
                m_display.UpdateMPAdapterAmpcor(selectedCorr, mpaAdapterAmpcorHandler[selectedCorr - 1],
                    mpaAdapterAmpcorHandler[selectedCorr - 1].Spectrum.Y);
            }
            else
            {
                m_display.UpdateMPAdapterAmpcor(selectedCorr, mpaAdapterAmpcorHandler[selectedCorr - 1],
                    new double[1]);
            }
        }

        //=======================================================================
        private void UpdateScaledYDisplayData()
        {
            var numPts = m_engine.UserTraces[0].Result.NumPoints;

            // An empty first trace skips the draw and keeps m_maxPoints and m_clearedTrace, so a
            // pending clear is carried over to a later pass.
            if (numPts < 1 || m_display == null)
            {
                return;
            }

            if (m_display.YScale == ScaleType.Log)
            {
                // Zoom is applied only for the ZeroSpan view; a non-zero span zooms on frequency,
                // otherwise on time.
                if (m_adapterType != GpsaViewType.ZeroSpan ||
                    (!m_traceZoomOn.Value && !m_traceZoomState.Value))
                {
                    // Update traces with no zoom
                    m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_maxPoints, m_clearedTrace);
                }
                else if (m_span.Value != 0)
                {
                    // Trace zoom on Frequency span
                    m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_maxPoints, m_clearedTrace,
                        m_zoomCF.Value - m_freqOffset.Value, m_zoomPoints.Value);
                }
                else
                {
                    // Trace zoom on Time span
                    m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_maxPoints, m_clearedTrace,
                        m_zoomCenterTime.Value, m_zoomPoints.Value);
                }

                // Both are cleared after a draw so that the next point-count change or clear is
                // tracked from scratch.
                m_maxPoints = 0;
                m_clearedTrace = false;
            }
            else
            {
                HandleYScaleLinTrace();
            }

           // Marker and ndB positions are converted after the traces are drawn so they follow the
           // current Y scale.
           UpdateMarkersYScale();
        }

        //=======================================================================
        /// <summary>
        /// Update the markers on Y-scale is changed to linear.
        /// </summary>
        protected virtual void UpdateMarkersYScale()
        {
            var selectedMarkerData = m_data.SafeGet<IIntParameter>("SelectedMarker");
            if (selectedMarkerData == null)
            {
                return;
            }
            // The SelectedMarker parameter counts from 1; selectedMarker counts from 0.
            int selectedMarker = selectedMarkerData.Value - 1;

            // Copy marker values from engine to display
            for (int i = 0; i < m_gpsaMeas.Engine.Markers.Length; i++)
            {
                if (m_gpsaMeas.Engine.Markers[i].Mode != MarkerMode.Off)
                {
                    // update the Y coordinate if we're active, or changing to active
                    // (otherwise, we will never have been able to get the previous, off value)
                    if (!double.IsNaN(m_gpsaMeas.Engine.Markers[i].Y))
                    {
                        // color on display must be set prior to this
                        m_display.Markers.Items[i].Y = ConvertY(m_gpsaMeas.Engine.Markers[i].Y);
                    }

                    // TraceNum counts from 1.
                    m_display.Markers.Items[i].TraceData = m_display.Traces.Items[m_gpsaMeas.Engine.Markers[i].TraceNum - 1];
                }
            }

            m_display.NdBPts.Selected = selectedMarker + 1;
            // + 1 due to fake ndb point not updating till startup takes place
            // Copy ndB Point values from engine to display
            for (int i = 0; i < (m_display.NdBPts.Count); i++)
            {
                var mode = m_display.DetermineMarkerMode(m_gpsaMeas.Engine, m_gpsaMeas.Engine.Markers[i].Mode, i);

                // if marker mode is off, only show ndb marker if selected, else hide it
                if (i != selectedMarker || mode == Agilent.SA.Graph.MarkerMode.Off)
                {
                    m_display.NdBPts.Items[i].Visible = false;
                    continue;
                }

                m_display.NdBPts.Items[i].Visible = m_gpsaMeas.Engine.NdBPoints[i].Active;

                if (m_display.NdBPts.Items[i].Visible) // should be same as selected.
                {
                    m_display.NdBPts.Items[i].Valid = m_gpsaMeas.Engine.NdBPoints[i].Valid;

                    m_display.NdBPts.Items[i].Reference = new PointDStr(m_gpsaMeas.Engine.NdBPoints[i].PositionX,
                        ConvertY(m_gpsaMeas.Engine.NdBPoints[i].PositionY));
                    m_display.NdBPts.Items[i].Left = new PointDStr(m_gpsaMeas.Engine.NdBPoints[i].LeftPointX,
                        ConvertY(m_gpsaMeas.Engine.NdBPoints[i].LeftPointY));
                    m_display.NdBPts.Items[i].Right = new PointDStr(m_gpsaMeas.Engine.NdBPoints[i].RightPointX,
                        ConvertY(m_gpsaMeas.Engine.NdBPoints[i].RightPointY));

                    m_display.NdBPts.Items[i].TraceData =
                        m_display.Markers.Items[i].TraceData;

                    // ndbPt
                    m_display.NdBPts.Items[i].Label1.FormatedString = m_ndbValue.FormattedValue;

                    // ndbResult
                    if (m_ndbResult.Value == -100.0)
                    {
                        // it is possible for this value to have been unreachable through the GUI, so we can't count on the
                        // format setting of that object at the time.
                        m_display.NdBPts.Items[i].Label2.FormatedString = "---";
                    }
                    else
                    {
                        int traceNum = m_gpsaMeas.Engine.Markers[i].TraceNum - 1;
                        ISpectrum measData = m_gpsaMeas.Engine.UserTraces[traceNum].Result;
                        // The unit follows the domain of the marker's trace, Hz for frequency and
                        // s for time, before the value is formatted.
                        m_ndbResult.InternalUnit = measData.IsFreqDomain ? TimeFrequencyUnit.Hz : TimeFrequencyUnit.S;

                        XSigDigits.Format(measData, m_ndbResult);
                        m_display.NdBPts.Items[i].Label2.FormatedString = InsertWhiteSpace.Format(m_ndbResult.FormattedValue);
                    }
                }
            }
        }

        //=======================================================================
        protected void UpdateDisplayTraceOrder()
        {
            if (m_traceDisplayOrderOnly)
            {
                m_display.SelectedTrace = m_selectTraceDisplayOnly.Value ;
                m_traceDisplayOrderOnly = false;
            }
        }

        //=======================================================================

        public void UpdateMarkers()
        {
            var markerDisplay = m_display.Markers;
            lock (markerDisplay) // lock so that legacy code won't be able to changed, we can't change them once they are assigned.
            {
                // update the ones that are visible, will update off ones below
                for (int i = 0; i < markerDisplay.Items.Length; i++)
                {
                    int traceNumber = m_engine.Markers[i].TraceNum - 1;
                    // Markers on traces outside RelatedTraces are forced off in this display.
                    if (!m_relatedTraces.Contains(traceNumber))
                    {
                        markerDisplay.Items[i].Mode = Agilent.SA.Graph.MarkerMode.Off;
                    }
                    else
                    {
                        // Assume there is at least one trace to be worked with
                        markerDisplay.Items[i].Mode = traceNumber == _traceNumberDisplayTrace[0].Value
                            ? m_display.DetermineMarkerMode(m_engine, (MarkerMode)m_markerMode[i].Value, i)
                            : m_display.UpdateMarkerMode((MarkerMode)m_markerMode[i].Value);

                        // Off or active marker mode is per measurement, so this is ok as is.
                        // If active, sets the graph marker mode to the display order
                    }
  
                }

                // handle invisible learlines
                var isSpectrogramMarker = m_gpsaDataInjector.DoSpectrogramMarkers(m_data, m_display.Name);
                // SelectedMarkerNum counts from 1.
                if (isSpectrogramMarker && (MarkerMode)m_markerMode[markerDisplay.SelectedMarkerNum - 1].Value != MarkerMode.Off)
                {
                    // The readout is made visible only when spectrogram markers apply and the
                    // selected marker is on. Otherwise external control is released and visibility
                    // is left to the display.
                    m_display.MarkerReadOut.IsExternalVisibleControl = true;
                    m_display.MarkerReadOut.Visible = true;
                }
                else
                {
                    m_display.MarkerReadOut.IsExternalVisibleControl = false;
                }
            }
        }

        //=======================================================================
        /// <summary>
        /// Convert current Y data to linear and update the display accordingly.
        /// </summary>
        protected virtual void HandleYScaleLinTrace()
        {
            int numTraces = m_gpsaMeas.NumberOfTraces;
            // Only the first trace's Result is checked for null, but the loops below read the
            // Result of every trace.
            if (m_gpsaMeas.Engine.UserTraces[0].Result == null)
            {
                return;
            }

            // create or update buffer for scaled Y data
            if (m_scaledYTraceData == null)
            {
                // The buffers are native arrays sized to each trace's current point count;
                // ReleaseResources disposes them.
                m_scaledYTraceData = new DoubleArray[numTraces];
                for (int i = 0; i < numTraces; i++)
                {
                    var length = m_gpsaMeas.Engine.UserTraces[i].Result.NumPoints;
                    m_scaledYTraceData[i] = new DoubleArray(length);
                }
            }
            else
            {
                for (int i = 0; i < numTraces; i++)
                {
                    int length = m_gpsaMeas.Engine.UserTraces[i].Result.NumPoints;
                    // A buffer is reallocated only when a trace's point count changes, so repeated
                    // draws reuse it.
                    if (m_scaledYTraceData[i].Length != length)
                    {
                        // Realloc array to be the right size
                        if (m_scaledYTraceData[i] != null) //Free existing memory before allocating new
                            m_scaledYTraceData[i].Dispose();

                        m_scaledYTraceData[i] = new DoubleArray(length);
                    }
                }
            }

            // update the trace region of this display
            for (int i = 0; i < numTraces; i++)
            {
                // scale underlying data from log to lin
                ConvertYSpannedArray(
                    m_gpsaMeas.Engine.UserTraces[i].Output.FindYArrayFromZIndex(m_gpsaMeas.Engine.UserTraces[i].Output.SlotNumber),
                    m_scaledYTraceData[i],      m_gpsaMeas.Engine.UserTraces[i].Result.NumPoints);
            }

            // As on the log scale, a non-zero span zooms on frequency, otherwise on time.
            if (m_adapterType != GpsaViewType.ZeroSpan ||
                (!m_traceZoomOn.Value && !m_traceZoomState.Value))
            {
                // Update traces with no zoom
                m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_scaledYTraceData, m_maxPoints, m_clearedTrace, 0, 0);
            }
            else if (m_span.Value != 0)
            {
                // Trace zoom on Frequency span
                m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_scaledYTraceData, m_maxPoints, m_clearedTrace,
                    m_zoomCF.Value - m_freqOffset.Value, m_zoomPoints.Value);
            }
            else
            {
                // Trace zoom on Time span
                m_display.UpdateTraces(m_gpsaMeas.Engine.UserTraces, m_scaledYTraceData, m_maxPoints, m_clearedTrace,
                    m_zoomCenterTime.Value, m_zoomPoints.Value);
            }

            m_maxPoints = 0;
            m_clearedTrace = false;
        }

        //=======================================================================
        /// <summary>
        /// Method to convert the y-axis value from log to lin if the datadictionary 
        /// is in correct value.  Otherwise return the log value.
        /// </summary>
        /// <param name="ylog">the y value in log</param>
        /// <returns>the y value in lin</returns>
        protected double ConvertY(double ylog)
        {
            double y = ylog; 

            // Converts only on a linear scale with an impedance present. Otherwise the dBm value
            // is returned as it is, for example -30 dBm stays -30.
            if (m_display.YScale == ScaleType.Lin)
            {
                var impedanceParam = m_data["Impedance"] as IImpedanceParameter;

                if (impedanceParam != null)
                {
                    double impedance = impedanceParam.Value; 
                    y = ConvertAmplitudeAndPower.DbmToVrms(ylog, impedance);
                }
            }
            return y;
        }

        //=======================================================================
        /// <summary>
        /// Method to convert the array from log to lin if the datadictionary 
        /// is in correct value.  Otherwise retuern the log value.
        /// </summary>
        /// <param name="yFrom">the y array to read from.</param>
        /// <param name="yTo">the y array to save to.</param>
        /// <param name="length">the array length.</param>
        protected void ConvertYArray(double[] yFrom, double[] yTo, int length)
        {
            if (m_display.YScale == ScaleType.Lin)
            {
                var impedanceParam = m_data["Impedance"] as IImpedanceParameter;
                if (impedanceParam != null)
                {
                    double impedance = impedanceParam.Value;
                    for (int i = 0; i < length; i++)
                    {
                        yTo[i] = ConvertAmplitudeAndPower.DbmToVrms(yFrom[i], impedance);
                    }
                    return;
                }
                // else - fall through - no impedance - we can't calculate lin
            }

            // With no impedance on a linear scale the values are copied in dBm without change.
            for (int i = 0; i < length; i++) // Copy if it didn't convert or
            {
                yTo[i] = yFrom[i];
            }
        }

        //=======================================================================
        /// <summary>
        /// Method to convert the array from log to lin if the datadictionary 
        /// is in correct value.  Otherwise retuern the log value.
        /// </summary>
        /// <param name="yFrom">the y array to read from.</param>
        /// <param name="yTo">the y array to save to.</param>
        /// <param name="length">the array length.</param>
        protected void ConvertYSpannedArray(DoubleArray yFrom, DoubleArray yTo, int length)
        {
            if (m_display.YScale == ScaleType.Lin)
            {
                var impedanceParam = m_data["Impedance"] as IImpedanceParameter;
                if (impedanceParam != null)
                {
                    double impedance = impedanceParam.Value;
                    for (int i = 0; i < length; i++)
                    {
                        yTo[i] = ConvertAmplitudeAndPower.DbmToVrms(yFrom[i], impedance);
                    }
                    return;
                }
                // else - fall through - no impedance - we can't calculate lin
            }
            // Same fallback as in ConvertYArray: the dBm values are copied without change.
            for (int i = 0; i < length; i++) // Copy if it didn't convert or
            {
                yTo[i] = yFrom[i];
            }
        }
    }
}
