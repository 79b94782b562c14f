/*
 * Keeps the RBW and VBW annotations on the display's X axis in step with instrument state
 * parameters. The constructor looks the parameters up by name in the state dictionary and seeds
 * the display. It then registers a handler for each parameter with an EventConnectionManager and
 * runs OnRbwChanged once. ConnectEvents and DisconnectEvents switch all those subscriptions on or
 * off together. Each handler reads the current parameter values, picks a label name, a "#" prefix
 * for uncoupled settings and a value format, writes them to the annotation and sets
 * RefreshAnnotation; gate view and the EMC standard override the normal labels.
 */
using System;


using Agilent.SA.Application;
using Keysight.SA.Data;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.GPSA.Deps;

namespace Agilent.SA.GPSA
{
    public class BandwidthDisplayAdapter
    {
        /// <summary>
        /// Holds every handler registration made in InitializeEvents, so they can be connected and
        /// disconnected as one group.
        /// </summary>
        protected EventConnectionManager m_eventConnectionManager;
        protected GPSADisplay m_display;
        protected IDataDictionary m_state;
        protected IFrequencyParameter m_rbw;
        protected IFrequencyParameter m_vbw;
        protected IEnumParameter m_rbwType;
        protected IEnumParameter m_rbwShape;
        protected IBooleanParameter m_rbwMode;
        protected IBooleanParameter m_vbwMode;
        protected IBooleanParameter m_zeroSpan;
        protected IEnumParameter m_emcStandard;
        /// <summary>
        /// Indexed together with m_update: entry i of each belongs to the same trace.
        /// </summary>
        protected IEnumParameterArray m_det;
        protected IBooleanParameterArray m_update;
        protected IEnumParameter m_sweepType;
        protected IBooleanParameter m_gateView;
        protected IEnumParameter m_gateMd;
        protected IBooleanParameter m_escTrackingEnabled;


        /// <summary>
        /// Looks up no parameters and registers no handlers, so every field stays null until
        /// something else assigns it.
        /// </summary>
        public BandwidthDisplayAdapter()
        {
        }

        public BandwidthDisplayAdapter(GPSADisplay display, IDataDictionary state)
        {
            m_display = display;
            m_state = state;

            m_eventConnectionManager = new EventConnectionManager();

            // Order matters: InitializeEvents registers the parameter objects that
            // InitializeDataObjects fetches, so swapping these two calls would register null
            // fields.
            InitializeDataObjects();
            InitializeEvents();
        }
        

        protected virtual void InitializeDataObjects()
        {
            m_rbw = m_state.SafeGet<IFrequencyParameter>("Resolution Band Width");
            // Seeds the display with the current values so the annotation is correct before any
            // change event arrives.
            m_display.Rbw = m_rbw.Value;
            // "Res BW" is one of the exact names UpdateRbwAnnot recognises; any other starting
            // name would never gain or lose the "#" mark.
            m_display.Annotation.XAxis.Rbw.Name = "Res BW";
            
            m_vbw = m_state.SafeGet<IFrequencyParameter>("Video Bandwidth");
            m_display.Vbw = m_vbw.Value;
            m_display.Annotation.XAxis.Vbw.Name = "VBW";
            
            // Fetched as the concrete enum parameter types, while the handlers cast Value to
            // RbwFilterBw and RbwShape.
            m_rbwType = m_state.SafeGet<RbwFilterBwEnumParam>("Resolution Bandwidth Filter Bandwidth");
            m_rbwShape = m_state.SafeGet<RbwShapeEnumParam>("Resolution Bandwidth Shape");
            

            m_rbwMode = m_state.SafeGet<IBooleanParameter>("RbwMode");
            m_vbwMode = m_state.SafeGet<IBooleanParameter>("VbwMode");

            m_zeroSpan = m_state.SafeGet<IBooleanParameter>("ZeroSpanBoolean");

            m_gateView = m_state.SafeGet<IBooleanParameter>("GateView");
            m_gateMd = m_state.SafeGet<IEnumParameter>("GateMethod");
            m_escTrackingEnabled = m_state.SafeGet<IBooleanParameter>("SourceTrackingEnabled");
            m_emcStandard = m_state.SafeGet<IEnumParameter>(Names.EmcStandard);
            m_det = m_state.SafeGet<IEnumParameterArray>("Detector");
            m_update = m_state.SafeGet<IBooleanParameterArray>("Trace Update");
            m_sweepType = m_state.SafeGet<IEnumParameter>("Sweep Type");
        }

        protected virtual void InitializeEvents()
        {
            // Sweep type, detectors and trace update all route to OnVbwChanged, because they
            // decide whether the VBW value gets its "*" suffix.
            m_eventConnectionManager.Add(m_rbw, OnRbwChanged);
            m_eventConnectionManager.Add(m_rbwType, OnRbwTypeChanged);
            m_eventConnectionManager.Add(m_rbwShape, OnRbwShapeChanged);
            m_eventConnectionManager.Add(m_vbw, OnVbwChanged);
            // Zero span and RBW mode affect only the "#" mark, so both share UpdateRbwAnnot.
            m_eventConnectionManager.Add(m_zeroSpan, UpdateRbwAnnot);
            m_eventConnectionManager.Add(m_rbwMode, UpdateRbwAnnot);
            m_eventConnectionManager.Add(m_vbwMode, OnVbwModeChanged);
            m_eventConnectionManager.Add(m_emcStandard, OnEmcStandardChanged);
            m_eventConnectionManager.Add(m_escTrackingEnabled, OnSourceStateChanged);
            m_eventConnectionManager.Add(m_sweepType, OnVbwChanged);
            // Reads m_update by the same index, so the trace update array must have at least
            // m_det.Size entries.
            for (int i = 0; i < m_det.Size; i++)
            {
                m_eventConnectionManager.Add(m_det[i], OnVbwChanged);
                m_eventConnectionManager.Add(m_update[i], OnVbwChanged);
            }
            m_eventConnectionManager.Add(m_gateView, GateViewChanged);
            m_eventConnectionManager.Add(m_gateMd, GateMethodChanged);
            
            // Runs once by hand to fill the RBW value text and format before any parameter
            // changes.
            OnRbwChanged(this, null);
        }

        public virtual void ConnectEvents()
        {
            m_eventConnectionManager.ConnectEvents();
        }

        public virtual void DisconnectEvents()
        {
            m_eventConnectionManager.DisconnectEvents();
        }

        //if rbw mode is manual and zero span is off, rbw annotation is marked with # (not coupled)
        protected void UpdateRbwAnnot(Object sender, EventArgs e)
        {
            m_display.Annotation.XAxis.Rbw.UseExternalFormat = true;
            // The mark appears only when RBW is manual and zero span is off; either condition
            // failing removes it.
            if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
            {
                // The checks run one after another on the current name, but a renamed label
                // matches none of the later unmarked names, so at most one rename happens.
                // Example: "Res BW (MIL)" becomes "#Res BW (MIL)" and the remaining checks leave
                // it alone.
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (CISPR)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (CISPR)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (Flattop)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Flattop)";
                }                
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (-6dB)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (-6dB)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (MIL)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (MIL)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (Noise)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Noise)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "Res BW (Impulse)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Impulse)";
                } 
            }
            else
            {
                // Reverse mapping; names outside these seven pairs, such as "---" set in FFT gate
                // mode, pass through unchanged.
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (CISPR)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (CISPR)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (Flattop)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Flattop)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (-6dB)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (-6dB)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (MIL)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (MIL)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (Noise)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Noise)";
                }
                if (m_display.Annotation.XAxis.Rbw.Name == "#Res BW (Impulse)")
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Impulse)";
                }
            }
            
            m_display.RefreshAnnotation = true;
        }

        //if vbw mode is manual, vbw annotation is marked with # (not coupled)
        protected void OnVbwModeChanged(Object sender, EventArgs e)
        {
            // While gate view is on, the gate handlers own the VBW label, so mode changes are
            // ignored until gate view is turned off.
            if (m_gateView.Value) return;
            m_display.Annotation.XAxis.Vbw.UseExternalFormat = true;
            if (m_vbwMode.Value == false)
            {
                m_display.Annotation.XAxis.Vbw.Name = "#VBW";
            }
            else
            {
                m_display.Annotation.XAxis.Vbw.Name = "VBW";
            }
            m_display.RefreshAnnotation = true;
        }

        private void OnEmcStandardChanged(object sender, EventArgs e)
        {
            SetEmiRbwAnnotation();
            m_display.RefreshAnnotation = true;
        }

        private void OnSourceStateChanged(object sender, EventArgs e)
        {
            bool bw;
            //Update Vbw value when ESC state is changed
            if (m_escTrackingEnabled.Value)
            {
                bw = false;
            }
            else
            {
                bw = StateHelpers.IsDetectorActive(m_state, StateHelpers.VbwBasedDetectors);
            }
            // Only the value text changes here; the name and the "#" mark are left as the VBW
            // handlers set them.
            m_display.Annotation.XAxis.Vbw.FormatedString = bw ? m_vbw.FormattedValue : "---";
            m_display.RefreshAnnotation = true;
        }
        
        /// <summary>
        /// Sets the RBW format string from the EMC standard, filter shape and filter type, then
        /// copies the formatted RBW into the annotation.
        /// </summary>
        protected virtual void OnRbwChanged(object sender, EventArgs arg)
        {
            m_display.Rbw = m_rbw.Value;
            RbwShape shape = (RbwShape)m_rbwShape.Value;
            RbwFilterBw type = (RbwFilterBw)m_rbwType.Value;


            m_display.Annotation.XAxis.Rbw.UseExternalFormat = true;
            // In FFT sweep type no format is chosen, so the value is formatted with whatever
            // FormatString was set last.
            if (!m_sweepType.Value.Equals(AcquisitionTech.Fft))
            {
                if ((EmcStandard)m_emcStandard.Value != EmcStandard.None)
                {
                    // Example: a standard is selected and RBW is 9e3, so format A1 is used; RBW
                    // 120e3 gets A2; any other value keeps the previous format.
                    if (m_rbw.Value == 200 || m_rbw.Value == 9e3 || m_rbw.Value == 1e6)
                    {
                        m_rbw.FormatString = "{0:A1}Hz";
                    }
                    else if (m_rbw.Value == 120e3)
                    {
                        m_rbw.FormatString = "{0:A2}Hz";
                    }
                    // The EMC label path runs on every RBW change, because the CISPR or MIL name
                    // depends on whether the value is one of the standard widths.
                    SetEmiRbwAnnotation();
                }
                else if (shape == RbwShape.Gaussian && type == RbwFilterBw.Normal || shape == RbwShape.Flattop)
                {
                    if (m_rbw.Value >= 4e6)
                    {
                        m_rbw.FormatString = "{0:A1}Hz";
                    }
                    else
                    {
                        m_rbw.FormatString = "{0:A2}Hz";
                    }
                }
                else if (shape == RbwShape.Gaussian)
                {
                    // Gaussian with any other filter type keeps the previous format.
                    if ((type == RbwFilterBw.Cispr) || (type == RbwFilterBw.MilitaryStd) || (type == RbwFilterBw.Nb))
                    {
                        m_rbw.FormatString = "{0:A3}Hz";
                    }
                }
            }
            m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// Renames the RBW label for the selected filter type, with a "#" mark when RBW is manual
        /// and zero span is off.
        /// </summary>
        private void OnRbwTypeChanged(Object sender, EventArgs e)
        {
            RbwFilterBw val = (RbwFilterBw)m_rbwType.Value;
            m_display.Annotation.XAxis.Rbw.UseExternalFormat = true;
            // With an EMC standard selected, the standard's naming wins and the format and value
            // text are not touched here.
            if ((EmcStandard)m_emcStandard.Value != EmcStandard.None)
            {
                SetEmiRbwAnnotation();
            }
            else if (val == RbwFilterBw.Nb)
            {
                m_rbw.FormatString = "{0:A3}Hz";
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
                m_display.Annotation.XAxis.Rbw.Name = "Res BW (Impulse)";
                if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Impulse)";
                }
            }
            else if (val == RbwFilterBw.MilitaryStd)
            {
                m_rbw.FormatString = "{0:A3}Hz";
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
                m_display.Annotation.XAxis.Rbw.Name = "Res BW (Noise)";
                if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Noise)";
                }
            }
            else if (val == RbwFilterBw.Cispr)
            {
                m_rbw.FormatString = "{0:A3}Hz";
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
                m_display.Annotation.XAxis.Rbw.Name = "Res BW (-6dB)";
                if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (-6dB)";
                }
            }
            else if (val == RbwFilterBw.Normal)
            {
                // Same 4e6 threshold as in OnRbwChanged: 5e6 gets A1 and 1e6 gets A2.
                if (m_rbw.Value >= 4e6)
                {
                    m_rbw.FormatString = "{0:A1}Hz";
                }
                else
                {
                    m_rbw.FormatString = "{0:A2}Hz";
                }
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
                m_display.Annotation.XAxis.Rbw.Name = "Res BW";
                if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW";
                }
            }
            // Filter types not listed above only set UseExternalFormat and refresh, leaving the
            // name and format as they were.
            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// Renames the RBW label for the filter shape; for Gaussian, or any shape other than
        /// Flattop, the name comes from the filter type.
        /// </summary>
        private void OnRbwShapeChanged(Object sender, EventArgs e)
        {
            RbwShape shape = (RbwShape)m_rbwShape.Value;
            RbwFilterBw type = (RbwFilterBw)m_rbwType.Value;
            m_display.Annotation.XAxis.Rbw.UseExternalFormat = true;
            if ((EmcStandard)m_emcStandard.Value != EmcStandard.None)
            {
                // Only these standard widths get the CISPR name and a new format. For any other
                // value the name and format stay as they were, and only the value text is
                // refreshed below.
                if(m_rbw.Value == 200 || m_rbw.Value == 9e3 || m_rbw.Value == 1e6)
                {
                    m_rbw.FormatString = "{0:A1}Hz";
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (CISPR)";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (CISPR)";
                    }
                }
                else if(m_rbw.Value == 120e3)
                {
                    m_rbw.FormatString = "{0:A2}Hz";
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (CISPR)";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (CISPR)";
                    }
                }
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;

            }
            else if (shape == RbwShape.Flattop)
            {
                if (m_rbw.Value >= 4e6)
                {
                    m_rbw.FormatString = "{0:A1}Hz";
                }
                else
                {
                    m_rbw.FormatString = "{0:A2}Hz";
                }
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;
                m_display.Annotation.XAxis.Rbw.Name = "Res BW (Flattop)";
                if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                {
                    m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Flattop)";
                }
            }
            else
            {
                // Gaussian path: gives the same names and formats as OnRbwTypeChanged for each
                // filter type.
                if (type == RbwFilterBw.Normal)
                {
                    if (m_rbw.Value >= 4e6)
                    {
                        m_rbw.FormatString = "{0:A1}Hz";
                    }
                    else
                    {
                        m_rbw.FormatString = "{0:A2}Hz";
                    }
                    
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW";
                    }
                }
                else if (type == RbwFilterBw.Cispr)
                {
                    m_rbw.FormatString = "{0:A3}Hz";
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (-6dB)";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (-6dB)";
                    }
                }
                else if (type == RbwFilterBw.MilitaryStd)
                {
                    m_rbw.FormatString = "{0:A3}Hz";
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Noise)";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Noise)";
                    }
                }
                else
                {
                    m_rbw.FormatString = "{0:A3}Hz";
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Impulse)";
                    if ((m_rbwMode.Value == false) && (m_zeroSpan.Value == false))
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Impulse)";
                    }
                }
                m_display.Annotation.XAxis.Rbw.FormatedString = m_rbw.FormattedValue;

            }
            m_display.RefreshAnnotation = true;
        }

        //if vbw mode is manual, vbw annotation is marked with # (not coupled)
        protected void OnVbwChanged(Object sender, EventArgs arg)
        {
            // Gate view owns the VBW label, so VBW changes are ignored while it is on.
            if (m_gateView.Value) return;
            m_display.Annotation.XAxis.Vbw.UseExternalFormat = true;
            m_display.Vbw = m_vbw.Value;
            m_vbw.FormatString = "{0:A2}Hz";
            m_display.Annotation.XAxis.Vbw.FormatedString = m_vbw.FormattedValue;
            if (m_vbwMode.Value == false)
            {
                m_display.Annotation.XAxis.Vbw.Name = "#VBW";
            }
            else
            {
                m_display.Annotation.XAxis.Vbw.Name = "VBW";
            }
            // Both conditions are re-read on every call, which is why detector, trace update and
            // sweep type changes all route here.
            bool isActiveDet = StateHelpers.IsDetectorActive(m_state, StateHelpers.EmiOrAverageDetectors);
            bool isSweptSweep = (AcquisitionTech)m_sweepType.Value == AcquisitionTech.Swept;
            // Example: with an EMI or average detector active in swept sweep, a formatted value X
            // is shown as X followed by "*"; in FFT sweep it stays X.
            string VbwStr = (isActiveDet && isSweptSweep)? m_vbw.FormattedValue + "*" : m_vbw.FormattedValue;
            m_display.Annotation.XAxis.Vbw.FormatedString = VbwStr;
            m_display.RefreshAnnotation = true;
        }

        private void GateViewChanged(Object sender, EventArgs e)
        {
            // Read before the checks because UpdateGateBWAnnot runs only for the FFT gate method.
            GateMethod gateMethodType = (GateMethod)m_gateMd.Value;
            // The gate labels below are texts given as they are, also before any VBW event.
            m_display.Annotation.XAxis.Vbw.UseExternalFormat = true;
            if (gateMethodType == GateMethod.Fft) UpdateGateBWAnnot();
            if (m_gateView.Value)
            {
                // These assignments come after UpdateGateBWAnnot, so in gate view the VBW ends as
                // an empty name with "---" text, while RBW keeps the "---" name from the FFT case.
                m_display.Annotation.XAxis.Vbw.Name = "";
                m_display.Annotation.XAxis.Vbw.FormatedString = "---";
                m_display.RefreshAnnotation = true;
                return;
            }
            // Leaving gate view rebuilds the whole VBW label, including the "#" mark and "*"
            // suffix.
            OnVbwChanged(this, null);
        }

        private void GateMethodChanged(Object sender, EventArgs e)
        {
            GateMethod gateMethodType = (GateMethod)m_gateMd.Value;
            GateMethod prevGateMethodType = (GateMethod)m_gateMd.PreviousValue;

            if (m_gateView.Value)
            {
                // Only a switch into or out of FFT changes the labels. Example: a switch from FFT
                // to another method restores them, while a switch between two non-FFT methods does
                // nothing.
                if (gateMethodType == GateMethod.Fft || prevGateMethodType == GateMethod.Fft)
                {
                    UpdateGateBWAnnot();
                }
            }
        }

        /// <summary>
        /// Blanks both labels for an FFT gate in gate view; in any other state it resets the
        /// display values and plain names, then rebuilds the RBW value text.
        /// </summary>
        private void UpdateGateBWAnnot()
        {
            GateMethod gateMethodType = (GateMethod)m_gateMd.Value;

            if (gateMethodType == GateMethod.Fft && m_gateView.Value)
            {
                // The fields are written while the X axis annotation object is locked, so code
                // that locks the same object sees all of them change together.
                lock (m_display.Annotation.XAxis)
                {
                    m_display.Annotation.XAxis.Rbw.FormatedString = "";
                    m_display.Annotation.XAxis.Rbw.Name = "---";
                    m_display.Annotation.XAxis.Vbw.FormatedString = "";
                    m_display.Annotation.XAxis.Vbw.Name = "---";
                    m_display.RefreshAnnotation = true;
                }
            }
            else
            {
                lock (m_display.Annotation.XAxis)
                {
                    m_display.Rbw = m_rbw.Value;
                    // Resets to the plain name with no "#" or filter suffix. OnRbwChanged renames
                    // the label only through the EMC path, so with no standard selected the name
                    // stays plain here.
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW";
                    m_display.Vbw = m_vbw.Value;
                    m_display.Annotation.XAxis.Vbw.Name = "VBW";
                    // Called inside the lock; C# locks are re-entrant on the same thread, so
                    // nested locking on this object inside OnRbwChanged would not block.
                    OnRbwChanged(this, null);
                }
            }
        }

        //if EMI standard is active, rbw annotation will be changed to some type of Rbw for emi standard selected
        private void SetEmiRbwAnnotation()
        {
            //CISPR
            if ((EmcStandard)m_emcStandard.Value == EmcStandard.CisprNoTran)
            {
                // Exact matches against the CISPR standard widths. Example: RBW 120e3 is shown as
                // "Res BW (CISPR)", while 100e3 is shown as "Res BW (-6dB)".
                if (m_rbw.Value == 200 || m_rbw.Value == 9e3 || m_rbw.Value == 120e3 || m_rbw.Value == 1e6)
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (CISPR)";
                    // Unlike UpdateRbwAnnot, this checks only the RBW mode and not zero span.
                    if (m_rbwMode.Value == false)
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (CISPR)";
                    }
                }
                else
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (-6dB)";
                    if (m_rbwMode.Value == false)
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (-6dB)";
                    }
                }
            }
            //MIL
            else if ((EmcStandard)m_emcStandard.Value == EmcStandard.MilStd)
            {
                // Exact matches against the MIL standard widths. Example: 10e3 is shown as "Res BW
                // (MIL)", while 9e3 is shown as "Res BW (Impulse)".
                if (m_rbw.Value == 10 || m_rbw.Value == 100 || m_rbw.Value == 1e3 || m_rbw.Value == 10e3 ||
                    m_rbw.Value == 100e3 || m_rbw.Value == 1e6)
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (MIL)";
                    if (m_rbwMode.Value == false)
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (MIL)";
                    }
                }
                else
                {
                    m_display.Annotation.XAxis.Rbw.Name = "Res BW (Impulse)";
                    if (m_rbwMode.Value == false)
                    {
                        m_display.Annotation.XAxis.Rbw.Name = "#Res BW (Impulse)";
                    }
                }
            }
            else
            {
                // The type handler runs after the shape handler, so its name wins wherever it sets
                // one. UpdateRbwAnnot then applies the "#" rule, taking zero span into account.
                OnRbwShapeChanged(this, null);
                OnRbwTypeChanged(this, null);

                UpdateRbwAnnot(this, null);
            }
        }

    } //end of class
}// namespace Agilent.SA.GPSA
