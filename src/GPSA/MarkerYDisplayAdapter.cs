/*
 * Keeps the selected marker's amplitude (Y) readout in step with the instrument parameters, using
 * the same dirty-flag pattern as the X adapter. Changes to a marker's Y value, mode or function
 * set m_yUpdate only for the selected marker while it is not off. Changes to the shared unit,
 * impedance, relative, percent, Y type, selection and scale-type parameters set it
 * unconditionally. On each repaint, FormatMarkerYResult passes the work to YDisplayUnit and
 * MarkerYFormat and clears the flag. The Repainted subscription is made in the constructor and is
 * not removed by DisconnectEvents.
 */
namespace Agilent.SA.GPSA
{
    using Agilent.SA.Application;
    using Agilent.SA.Graph;
    using Agilent.SA.InstInterfaces;
    using Keysight.SA.Data;
    using System;

    public class MarkerYDisplayAdapter
    {
        private Agilent.SA.Application.EventConnectionManager m_eventConnectionManager;
        private GPSADisplay m_display;
        private IDataDictionary m_state;
        private IAmplitudeUnitParameter m_yUnit;
        private IImpedanceParameter m_imp;
        private IIntParameter m_selectMarker;
        private IEnumParameterArray m_markerMode;
        private IEnumParameterArray m_markerFunc;
        private IIntParameterArray m_refMarker;
        private IMarkerYParameterArray m_markerY;
        private IBooleanParameter m_averageState;
        private IEnumParameter m_yScaleType;
        private IRelativeAmplitudeParameter m_yRelative;
        private IDoubleParameter m_yPercent;
        private IIntParameter m_yType;
        private bool m_yUpdate;

        public MarkerYDisplayAdapter(GPSADisplay display, IDataDictionary state)
        {
            this.m_display = display;
            this.m_state = state;
            this.m_eventConnectionManager = new Agilent.SA.Application.EventConnectionManager();
            this.InitializeDataObjects();
            this.InitializeEvents();
        }

        /// <summary>
        /// Locks DataObject.SyncRoot and then MarkerResults; any code taking both must use the same
        /// order to avoid deadlock. A marker that is off returns before the flag is cleared, so
        /// formatting is retried on later repaints.
        /// </summary>
        private void FormatMarkerYResult(object sender, EventArgs e)
        {
            if (this.m_yUpdate && this.m_display.Visible)
            {
                lock (DataObject.SyncRoot)
                {
                    lock (this.m_display.MarkerResults)
                    {
                        int index = this.m_selectMarker.Value - 1;
                        MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
                        if (mode == MarkerMode.Off)
                        {
                            return;
                        }
                        IBooleanParameter normalizeState = this.m_state.SafeGet<IBooleanParameter>("NormalizeState");
                        // NormalizeState is looked up on every pass and may be absent. When it is
                        // absent or false, the display's Y unit is refreshed from the Y axis unit
                        // parameter; when normalization is on, the unit is left alone.
                        if ((normalizeState == null) || ((normalizeState != null) && (normalizeState.Value == false)))
                        {
                            YDisplayUnit.Update(this.m_display, this.m_yUnit);
                        }
                        MarkerYFormat.Update(this.m_display.MarkerResults, this.m_display, this.m_state, index, true);
                    }
                    // Cleared only after MarkerYFormat has updated the readout, still under the
                    // SyncRoot lock.
                    this.m_yUpdate = false;
                }
            }
        }

        private void InitializeDataObjects()
        {
            this.m_yUnit = this.m_state.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
            this.m_imp = this.m_state.SafeGet<IImpedanceParameter>("Impedance");
            this.m_selectMarker = this.m_state.SafeGet<IIntParameter>("SelectedMarker");
            this.m_markerMode = this.m_state.SafeGet<IEnumParameterArray>("MarkerMode");
            this.m_markerFunc = this.m_state.SafeGet<IEnumParameterArray>("MarkerFunction");
            this.m_refMarker = this.m_state.SafeGet<IIntParameterArray>("MarkerRef");
            this.m_averageState = this.m_state.SafeGet<IBooleanParameter>("Average State");
            this.m_yScaleType = this.m_state.SafeGet<IEnumParameter>("Y Scale Type");
            this.m_markerY = this.m_state.SafeGet<IMarkerYParameterArray>("MarkerY");
            this.m_yRelative = this.m_state.SafeGet<IRelativeAmplitudeParameter>("MarkerYRelative");
            this.m_yPercent = this.m_state.SafeGet<IDoubleParameter>("MarkerYPercent");
            this.m_yType = this.m_state.SafeGet<IIntParameter>("MarkerYType");
        }

        /// <summary>
        /// MarkerY's Size sets the marker count, so MarkerMode and MarkerFunction must be at least
        /// as long. The shared parameters route straight to UpdateMarkerYResult with no marker
        /// filter.
        /// </summary>
        private void InitializeEvents()
        {
            for (int i = 0; i < this.m_markerY.Size; i++)
            {
                this.m_eventConnectionManager.Add(this.m_markerY[i], new EventHandler(this.MarkerYChanged));
                this.m_eventConnectionManager.Add(this.m_markerMode[i], new EventHandler(this.MarkerModeChanged));
                this.m_eventConnectionManager.Add(this.m_markerFunc[i], new EventHandler(this.MarkerFunctionChanged));
            }
            this.m_eventConnectionManager.Add(this.m_yRelative, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_yPercent, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_yType, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_selectMarker, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_yScaleType, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_yUnit, new EventHandler(this.UpdateMarkerYResult));
            this.m_eventConnectionManager.Add(this.m_imp, new EventHandler(this.UpdateMarkerYResult));
            this.m_display.Repainted += new EventHandler(this.FormatMarkerYResult);
        }

        private void MarkerFunctionChanged(object sender, EventArgs e)
        {
            int index = this.m_markerFunc.FindIndex(sender);
            MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
            // Uses the SelectedMarker parameter (1-based) rather than the display's selection. A
            // function change on the selected marker counts only while that marker is on.
            if ((index == (this.m_selectMarker.Value - 1)) && (mode != MarkerMode.Off))
            {
                this.UpdateMarkerYResult(sender, e);
            }
        }

        private void MarkerModeChanged(object sender, EventArgs e)
        {
            int index = this.m_markerMode.FindIndex(sender);
            MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
            // Switching the selected marker off does not mark the readout dirty; switching it to
            // any other mode does.
            if ((index == (this.m_selectMarker.Value - 1)) && (mode != MarkerMode.Off))
            {
                this.UpdateMarkerYResult(sender, e);
            }
        }

        private void MarkerYChanged(object sender, EventArgs e)
        {
            int index = this.m_markerY.FindIndex(sender);
            MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
            // Only the selected marker's Y value matters, and only while that marker is on.
            if ((index == (this.m_selectMarker.Value - 1)) && (mode != MarkerMode.Off))
            {
                this.UpdateMarkerYResult(sender, e);
            }
        }

        /// <summary>
        /// Ignores sender and arguments, so it serves both the filtered per-marker handlers and the
        /// shared parameters directly.
        /// </summary>
        private void UpdateMarkerYResult(object sender, EventArgs e)
        {
            this.m_yUpdate = true;
            this.m_display.RefreshMarkers = true;
        }

        public virtual void ConnectEvents()
        {
            // Attaches only the managed handlers. FormatMarkerYResult stays on Repainted, but it
            // does nothing until one of these handlers sets m_yUpdate.
            this.m_eventConnectionManager.ConnectEvents();
        }

        public virtual void DisconnectEvents()
        {
            this.m_eventConnectionManager.DisconnectEvents();
        }
    }
}
