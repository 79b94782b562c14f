/*
 * Keeps the gate marker lines on a swept display in step with the gate settings held in the
 * instrument state. The adapter fetches the gate parameters from the state dictionary, then ties
 * their change events to small handlers that set the visibility and position of the reference,
 * second reference, start, stop and next-point lines. Each handler wraps its work in a delegate
 * passed to SafeExecute, and many call one another: GateRefChanged runs BoundChanged and
 * UpdateStartLine, UpdateStartLine runs UpdateStopLine, and UpdateStopLine runs UpdateNextPt. Line
 * positions build on the reference line's value and most handlers skip hidden lines, so results
 * depend on the order in which handlers run.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Agilent.SA.FrameworkCore;
using Agilent.SA.FrameworkPresentation;
using Agilent.SA.GpsaEngine.Layout;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GpsaTypes;
using Agilent.SA.Types;
using Agilent.SA.Vsa.LTE.UI.ObjectModel;
using Agilent.SA.Graph;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// Swept Display Adapter handles GPSADisplay events
    /// </summary>
    public class SweptGateDisplayAdapter : SweptDisplayAdapter
    {
        /// <summary>
        /// Gate parameters fetched once from the state by InitializeDataObjects. The handlers read
        /// them, so they must be set before any handler runs.
        /// </summary>
        private Keysight.SA.Data.ITimeParameter m_gateDelay;
        private Keysight.SA.Data.ITimeParameter m_gateLength;
        private Keysight.SA.Data.ITimeParameter m_gateSWTime;
        private Keysight.SA.Data.IEnumParameter m_gateMd;
        private Keysight.SA.Data.IEnumParameter m_gateControl;
        private Keysight.SA.Data.ITimeParameter m_gateReference;
        private Keysight.SA.Data.ITimeParameter m_gateMinFast;

        /// <summary>
        /// Swept Display Adapter constructor. Initializes the object
        /// </summary>
        /// <param name="display">GPSADisplay used</param>
        /// <param name="state">Instrument state</param>
        /// <param name="viewType">Defines the view type being tied to this adapter</param>
        public SweptGateDisplayAdapter(GPSADisplay display, IDataDictionary state, GpsaViewType viewType)
            :
            base(display, state, viewType)
        {
            Initialization(state, viewType);
        }

        /// <summary>
        /// Adds Unit support to the swept display. Delegation to the Engine taking into account the unit setting.
        /// </summary>
        /// <param name="display">The Display object we're using.</param>
        /// <param name="state">The Instrument state object.</param>
        public SweptGateDisplayAdapter(GPSADisplay display, IDataDictionary state)
            : base(display, state, GpsaViewType.SpectrumAnalyzer)
        {
            Initialization(state, GpsaViewType.SpectrumAnalyzer);
        }

        /// <summary>
        /// The fields are fetched first because GateViewStateChanged and the handlers it calls read
        /// them. That first call runs before the change events are connected, so the lines match
        /// the state without waiting for an event. The frequency and sweep time handlers are
        /// replayed only for views other than Measurement.
        /// </summary>
        private void Initialization(IDataDictionary state, GpsaViewType viewType)
        {
            InitializeDataObjects(state);
            GateViewStateChanged(this, null);
            // Initialize events now that we have the controls
            InitializeEvents();
            if (viewType != GpsaViewType.Measurement)
            {
                // Call the event handlers to set the sweep time and start and stop frequencies.
                OnStartFreqChanged(this, null);
                OnStopFreqChanged(this, null);
                OnSweepTimeChanged(this, null);
            }
        }

        private void InitializeDataObjects(IDataDictionary state)
        {
            // Set up the objects for our event handlers to work on
            m_gateMinFast = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateMinFast");
            m_gateReference = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateReference");
            // The reference line is zeroed first so the start line below equals the default delay
            // alone; a default delay of 2 and length of 5 give start 2 and stop 7.
            m_display.RefLine.Value = 0.0;
            m_gateDelay = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateDelay");
            m_gateLength = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateLength");
            m_display.StartLine.Value = m_gateDelay.DefaultValue + m_display.RefLine.Value;
            m_display.StopLine.Value = m_display.StartLine.Value + m_gateLength.DefaultValue;
            // Stored in an inherited field. InitializeEvents ties it to OnSweepTimeChanged.
            m_gateViewStart = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateViewStartTime");
            m_gateSWTime = state.SafeGet<Keysight.SA.Data.ITimeParameter>("GateViewSweepTime");
            m_gateMd = state.SafeGet<Keysight.SA.Data.IEnumParameter>("GateMethod");
            m_gateControl = state.SafeGet<Keysight.SA.Data.IEnumParameter>("GateControl");
        }

        private void InitializeEvents()
        {
            // One parameter may drive several handlers; gate method changes fire five of them in
            // the order they are added here.
            m_eventConnectionManager.Add(m_points, new EventHandler(UpdateNextPt));
            m_eventConnectionManager.Add(m_gateViewState, new EventHandler(GateViewStateChanged));
            m_eventConnectionManager.Add(m_gateReference, new EventHandler(GateRefChanged));
            m_eventConnectionManager.Add(m_gateMinFast, new EventHandler(BoundChanged));
            m_eventConnectionManager.Add(m_gateDelay, new EventHandler(UpdateStartLine));
            m_eventConnectionManager.Add(m_gateLength, new EventHandler(UpdateStopLine));
            m_eventConnectionManager.Add(m_gateSWTime, new EventHandler(UpdateNextPt));
            m_eventConnectionManager.Add(m_gateControl, new EventHandler(UpdateStopLine));
            m_eventConnectionManager.Add(m_gateMd, new EventHandler(UpdateNextPt));
            // UpdateRef and UpdateRef2 only change visibility; the values are moved by
            // GateRefChanged and BoundChanged, so GateRefChanged follows them to place lines
            // shown by the new method at the current reference and min fast.
            m_eventConnectionManager.Add(m_gateMd, new EventHandler(UpdateRef));
            m_eventConnectionManager.Add(m_gateMd, new EventHandler(UpdateRef2));
            m_eventConnectionManager.Add(m_gateMd, new EventHandler(GateRefChanged));
            m_eventConnectionManager.Add(m_gateMd, new EventHandler(UpdateStartLine));
            // The gate view sweep time also drives UpdateNextPt above, which reads the state's
            // "Sweep Time" entry rather than this parameter.
            m_eventConnectionManager.Add(m_gateSWTime, new EventHandler(OnSweepTimeChanged));
            m_eventConnectionManager.Add(m_gateViewStart, new EventHandler(OnSweepTimeChanged));
        }

	/// <summary>
	/// Replays the handlers in a fixed order after the base sync. GateRefChanged and BoundChanged
	/// skip hidden lines, so the reference values they set depend on the visibility left by earlier
	/// calls, which UpdateRef and UpdateRef2 refresh only at the end.
	/// </summary>
	public override void SyncInitialState()
        {
            // Add sync to get proper start and stop lines on startup
            base.SyncInitialState();
            UpdateNextPt(this, null);
            GateViewStateChanged(this, null);
            GateRefChanged(this, null);
            BoundChanged(this, null);
            UpdateStartLine(this, null);
            UpdateStopLine(this, null);
            UpdateRef(this, null);
            UpdateRef2(this, null);
        }

        private void GateViewStateChanged(object sender, EventArgs e)
        {
            // The whole pass holds the lock on DataObject.SyncRoot, and the sweep time annotation
            // object is also locked while it is formatted and repainted.
            MethodInvoker task = delegate
                                     {
                                         lock (Keysight.SA.Data.DataObject.SyncRoot)
                                         {
                                             m_display.StartLine.Visible = m_gateViewState.Value;
                                             // Point annotation is shown only while the gate view
                                             // is off.
                                             if (m_gateViewState.Value == true)
                                             {
                                                 m_display.Annotation.PointsVisible = false;
                                             }
                                             else
                                             {
                                                 m_display.Annotation.PointsVisible = true;
                                             }
                                             lock (m_display.Annotation.XAxis.SweepTime)
                                             {
                                                 FormatSweepTime(this, null);
                                                 RepaintSweepName(this, null);
                                             }
                                             // Visibility is set before positions. UpdateRef and
                                             // UpdateRef2 must run before GateRefChanged, since
                                             // GateRefChanged and BoundChanged only move lines
                                             // that are already visible.
                                             UpdateNextPt(this, null);
                                             UpdateStopLine(this, null);
                                             UpdateRef(this, null);
                                             UpdateRef2(this, null);
                                             GateRefChanged(this, null);
                                             // GateRefChanged leaves the start line when the
                                             // reference is hidden, so it is placed here too.
                                             UpdateStartLine(this, null);
                                             m_display.RefreshAnnotation = true;
                                         }
                                     };
            SafeExecute(task);
        }

        private void GateRefChanged(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         // A hidden reference line keeps its old value, and the
                                         // second reference and start line are not recomputed from
                                         // it either.
                                         if (m_display.RefLine.Visible == false)
                                         {
                                             return;
                                         }
                                         m_display.RefLine.Value = m_gateReference.Value;
                                         BoundChanged(this, null);
                                         UpdateStartLine(this, null);
                                     };
            SafeExecute(task);
        }

        private void BoundChanged(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         if (m_display.Ref2Line.Visible == true)
                                         {
                                             // The second reference sits min fast after the
                                             // reference: a reference of 10 and a min fast of 3
                                             // give 13. When the line is hidden, its value is left
                                             // as it was.
                                             m_display.Ref2Line.Value = m_gateMinFast.Value + m_display.RefLine.Value;
                                             m_display.RefreshData = true;
                                         }
                                     };
            SafeExecute(task);
        }


        private void UpdateStartLine(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         if (m_display.StartLine.Visible == false)
                                         {
                                             return;
                                         }
                                         // For FFT and SWEPT the delay counts from the reference
                                         // line, otherwise from zero. A delay of 2 with a
                                         // reference of 10 gives 12 for FFT or SWEPT and 2 for any
                                         // other method.
                                         GateMethod method = (GateMethod)m_gateMd.Value;
                                         if (method == GateMethod.FFT || method == GateMethod.SWEPT)
                                             m_display.StartLine.Value = m_gateDelay.Value + m_display.RefLine.Value;
                                         else
                                             m_display.StartLine.Value = m_gateDelay.Value;
                                         // The stop line is built on the start line, so it is
                                         // refreshed on every start move. A hidden start line
                                         // skips both.
                                         UpdateStopLine(this, null);
                                     };
            SafeExecute(task);
        }

        private double GetNextPt()
        {
            // A hack, this should be fed out by the engine.
            Keysight.SA.Data.ITimeParameter sweepTime = (Keysight.SA.Data.ITimeParameter)m_state["Sweep Time"];
            // Divide by points-1 because there is one more point at the stop freq
            return sweepTime.Value / Math.Max(m_points.Value - 1, 1);
        }

        private void UpdateNextPt(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         GateMethod method = (GateMethod)m_gateMd.Value;
                                         // The next-point line appears only for the SWEPT method
                                         // with the gate view on, and its position is recomputed
                                         // only then.
                                         if (method == GateMethod.SWEPT && m_gateViewState.Value == true)
                                         {
                                             m_display.NextPtLine.Visible = true;
                                             m_display.NextPtLine.Value = GetNextPt();
                                         }
                                         else
                                             m_display.NextPtLine.Visible = false;
                                         m_display.RefreshData = true;
                                     };
            SafeExecute(task);
        }

        private void UpdateStopLine(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         // Visibility depends on the gate control and the view
                                         // state, but the value is set every time from the start
                                         // line plus the gate length. A start of 12 and a length
                                         // of 5 give 17, so a hidden stop line is already in place
                                         // when it is shown.
                                         GateControl gc = (GateControl)m_gateControl.Value;
                                         if (gc == GateControl.GATED && m_gateViewState.Value == true)
                                             m_display.StopLine.Visible = true;
                                         else
                                             m_display.StopLine.Visible = false;
                                         m_display.StopLine.Value = m_display.StartLine.Value + m_gateLength.Value;
                                         // Called last, so every stop line change also refreshes
                                         // the next-point line.
                                         UpdateNextPt(this, null);
                                         m_display.RefreshData = true;
                                     };
            SafeExecute(task);
        }

        private void UpdateRef(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         GateMethod method = (GateMethod)m_gateMd.Value;
                                         // The reference line shows for FFT and SWEPT with the
                                         // gate view on, the same methods for which
                                         // UpdateStartLine measures the delay from it.
                                         if ((method == GateMethod.FFT || method == GateMethod.SWEPT) &&
                                             m_gateViewState.Value == true)
                                             m_display.RefLine.Visible = true;
                                         else
                                             m_display.RefLine.Visible = false;
                                         m_display.RefreshData = true;
                                     };
            SafeExecute(task);
        }

        private void UpdateRef2(object sender, EventArgs e)
        {
            MethodInvoker task = delegate
                                     {
                                         GateMethod method = (GateMethod)m_gateMd.Value;
                                         // The second reference line shows only for FFT, a
                                         // narrower case than the reference line.
                                         if (method == GateMethod.FFT && m_gateViewState.Value == true)
                                             m_display.Ref2Line.Visible = true;
                                         else
                                             m_display.Ref2Line.Visible = false;
                                         m_display.RefreshData = true;
                                     };
            SafeExecute(task);
        }

    }
}
