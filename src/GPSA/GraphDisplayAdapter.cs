/*
 * Keeps the display's bar graph, a highlighted band over the trace, in step with trace-zoom and
 * zone-span settings held in a shared state dictionary. The constructor looks up the parameters
 * once and queues the zoom, reference-level and theme handlers in an EventConnectionManager. It
 * then draws the zone and theme state straight away. ConnectEvents and DisconnectEvents switch
 * those handlers on and off together with the zone-span subscriptions, which are attached
 * directly. Each handler rewrites BarGraph position, width, power or colors and then sets
 * RefreshAnnotation so the display redraws.
 */
using System;

using Keysight.SA.Data;

using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.Types;

namespace Agilent.SA.GPSA
{
    public class GraphDisplayAdapter
    {
        /// <summary>
        /// Shared state dictionary that every parameter, including the zone parameters fetched on
        /// demand, is read from by name.
        /// </summary>
        private IDataDictionary m_state;

        private EventConnectionManager m_eventConnectionManager;

        private GPSADisplay m_display;
        /// <summary>
        /// Selects the drawing style: AIQ draws a filled band with no annotations and no frequency
        /// offset, and AQ hides the band whenever zoom is off.
        /// </summary>
        private GpsaViewType m_adapterType;

        /// <summary>
        /// Zoom counts as active when either this flag or m_traceZoomState is true; every zoom
        /// handler tests both.
        /// </summary>
        IBooleanParameter m_traceZoomOn;
        IBooleanParameter m_traceZoomState;
        IFrequencyParameter m_zoomCF;
        IFrequencyParameter m_zoomSpan;
        ITimeParameter m_zoomCenterTime;
        ITimeParameter m_zoomTime;

        IAmplitudeParameter m_refLevel;
        IEnumParameter m_yScaleType;
        /// <summary>
        /// Not read by any handler, but a change to it re-runs OnZoomFreqChanged.
        /// </summary>
        IFrequencyParameter m_cf;
        IFrequencyParameter m_span;
        IFrequencyParameter m_freqOffset;
        IBooleanParameter m_zoneSpanViewOn;
        IEnumParameter m_themes;

        public GraphDisplayAdapter(GPSADisplay display, IDataDictionary state, GpsaViewType viewType)
        {
            m_display = display;
            m_state = state;
            m_adapterType = viewType;

            m_eventConnectionManager = new EventConnectionManager();

            // The parameters must be fetched before InitializeEvents, which registers handlers on
            // them and reads their values.
            InitializeDataObjects();

            InitializeEvents();
        }

        private void InitializeDataObjects()
        {
            m_traceZoomOn = m_state.SafeGet<IBooleanParameter>("TraceZoom");
            m_traceZoomState = m_state.SafeGet<IBooleanParameter>("TraceZoomState");
            m_zoomCF = m_state.SafeGet<IFrequencyParameter>("TraceZoomCF");
            m_zoomSpan = m_state.SafeGet<IFrequencyParameter>("TraceZoomSpan");
            m_zoomCenterTime = m_state.SafeGet<ITimeParameter>("TraceZoomCenterTime");
            m_zoomTime = m_state.SafeGet<ITimeParameter>("TraceZoomTime");
            m_refLevel = m_state.SafeGet<IAmplitudeParameter>("YRefValue");
            m_yScaleType = m_state.SafeGet<IEnumParameter>("Y Scale Type");
            m_cf = m_state.SafeGet<IFrequencyParameter>("Center Frequency UI");
            m_span = m_state.SafeGet<IFrequencyParameter>("Span");
            m_freqOffset = m_state.SafeGet<IFrequencyParameter>("Frequency Offset");
            m_zoneSpanViewOn = m_state.SafeGet<IBooleanParameter>("ZoneSpanViewOn");
            m_themes = m_state.SafeGet<IEnumParameter>("Themes");
        }

        private void InitializeEvents()
        {
            // Add only records the pairing; handlers start firing once ConnectEvents is called.
            m_eventConnectionManager.Add(m_traceZoomOn, OnZoomOnChanged);
            m_eventConnectionManager.Add(m_traceZoomState, OnZoomOnChanged);
            m_eventConnectionManager.Add(m_zoomCF, OnZoomFreqChanged);
            m_eventConnectionManager.Add(m_zoomSpan, OnZoomSpanChanged);
            m_eventConnectionManager.Add(m_refLevel, OnRefLevelChanged);
            m_eventConnectionManager.Add(m_yScaleType, OnRefLevelChanged);
            m_eventConnectionManager.Add(m_cf, OnZoomFreqChanged);
            m_eventConnectionManager.Add(m_span, OnZoomFreqChanged);
            m_eventConnectionManager.Add(m_themes, OnThemeChanged);

            m_eventConnectionManager.Add(m_zoomCenterTime, OnZoomCenterChanged);
            m_eventConnectionManager.Add(m_zoomTime, OnZoomTimeChanged);
            // Both calls are made directly so the band and palette reflect the current state
            // before any event has fired.
            OnZoneSpanViewOn_ValueChanged(this, System.EventArgs.Empty);
            OnThemeChanged(this, System.EventArgs.Empty);
        }

        public virtual void ConnectEvents()
        {
            m_eventConnectionManager.ConnectEvents();

            // Zone parameters are subscribed outside the manager, so both must be connected here
            // to cover all handlers.
            ConnectZoneSpanEvents();
        }

        public virtual void DisconnectEvents()
        {
            m_eventConnectionManager.DisconnectEvents();
            // With sender null these calls redraw the band from the current zone state, just
            // before the zone subscriptions are removed.
            OnZoneCenter_ValueChanged(this, null);
            OnZoneSpan_ValueChanged(this, null);
            OnZoneSpanViewOn_ValueChanged(this, null);

            DisconnectZoneSpanEvents();
        }

        public virtual void ConnectZoneSpanEvents()
        {
            // Plain += subscription, so calling this twice without a disconnect attaches each
            // handler twice.
            m_zoneSpanViewOn.ValueChanged += OnZoneSpanViewOn_ValueChanged;
            IFrequencyParameter zoneCenter = m_state.SafeGet<IFrequencyParameter>("ZoneCenter");
            zoneCenter.ValueChanged += OnZoneCenter_ValueChanged;
            IFrequencyParameter zoneSpan = m_state.SafeGet<IFrequencyParameter>("ZoneSpan");
            zoneSpan.ValueChanged += OnZoneSpan_ValueChanged;
        }

        public virtual void DisconnectZoneSpanEvents()
        {
            m_zoneSpanViewOn.ValueChanged -= OnZoneSpanViewOn_ValueChanged;
            IFrequencyParameter zoneCenter = m_state.SafeGet<IFrequencyParameter>("ZoneCenter");
            zoneCenter.ValueChanged -= OnZoneCenter_ValueChanged;
            IFrequencyParameter zoneSpan = m_state.SafeGet<IFrequencyParameter>("ZoneSpan");
            zoneSpan.ValueChanged -= OnZoneSpan_ValueChanged;
        }

        public void ZoneSpanInitialize()
        {
            // Applies the current zone state without waiting for a value change; the view-on
            // handler runs first so that the center and span handlers pass their view-on check.
            OnZoneSpanViewOn_ValueChanged(m_display, null);
            OnZoneCenter_ValueChanged(m_display, null);
            OnZoneSpan_ValueChanged(m_display, null);
        }

        /// <summary>
        /// Picks one of three outcomes: a non-AIQ zoom band, an AIQ zoom band, or hiding the band;
        /// each drawing branch returns early.
        /// </summary>
        protected void OnZoomOnChanged(object sender, EventArgs arg)
        {
            if (m_traceZoomOn.Value || m_traceZoomState.Value)
            {
                if (m_adapterType != GpsaViewType.AIQ)
                {
                    m_display.BarGraphColors.DefaultColor = System.Drawing.Color.Blue;
                    m_display.BarGraph.Visible = true;
                    m_display.BarGraph.EnableAllBarAnnotations();
                    m_display.BarGraph.ArrowVisible = false;
                    m_display.BarGraph.CenterBarVisible = false;
                    m_display.BarGraph.BarVisible = true;
                    m_display.BarGraph.BarColor = m_display.BarGraphColors.BarColor;
                    m_display.BarGraph.LineColor = m_display.BarGraphColors.LineColor;
                    // A positive span means a frequency-domain sweep, so the band sits at zoom CF
                    // shifted back by the frequency offset; for example CF 1 GHz with offset 100
                    // MHz puts the middle at 900 MHz. Zero span places it at the zoom center time
                    // instead.
                    m_display.BarGraph.BarMiddleX = m_span.Value > 0.0 ? m_zoomCF.Value - m_freqOffset.Value : m_zoomCenterTime.Value;
                    m_display.BarGraph.BarWidth = m_span.Value > 0.0 ? m_zoomSpan.Value : m_zoomTime.Value;
                    m_display.BarGraph.BarPower = m_refLevel.Value;
                    m_display.RefreshAnnotation = true;
                    return;
                }
            }
            if (m_traceZoomOn.Value || m_traceZoomState.Value)
            {
                if (m_adapterType == GpsaViewType.AIQ)
                {
                    m_display.BarGraphColors.DefaultColor = System.Drawing.Color.Blue;
                    m_display.BarGraph.Visible = true;
                    // In AIQ the band carries no annotations and is filled, and its line is forced
                    // to white instead of taken from the palette.
                    m_display.BarGraph.DisableAllBarAnnotations();
                    m_display.BarGraph.BarFillVisible = true;
                    m_display.BarGraph.BarColor = m_display.BarGraphColors.BarColor;
                    m_display.BarGraph.LineColor = System.Drawing.Color.White;
                    // AIQ positions the band at the zoom CF itself, with no frequency offset
                    // subtracted.
                    m_display.BarGraph.BarMiddleX = m_span.Value > 0.0 ? m_zoomCF.Value : m_zoomCenterTime.Value;
                    m_display.BarGraph.BarWidth = m_span.Value > 0.0 ? m_zoomSpan.Value : m_zoomTime.Value;
                    m_display.BarGraph.BarPower = m_refLevel.Value;
                    m_display.RefreshAnnotation = true;
                    return;
                }
            }
            // Reached only when zoom is off. AQ always hides the band here, while other views hide
            // it only if zone span view is also off, leaving a zone band visible.
            if (m_adapterType == GpsaViewType.AQ || (!m_traceZoomOn.Value && !m_traceZoomState.Value && !m_zoneSpanViewOn.Value))
            {
                m_display.BarGraph.Visible = false;
                m_display.BarGraph.DisableAllBarAnnotations();
            }
            m_display.RefreshAnnotation = true;
        }

        private void OnZoomFreqChanged(object sender, EventArgs e)
        {
            // Both zoom flags off means no zoom band is drawn, so position changes are ignored.
            if ((!m_traceZoomOn.Value && !m_traceZoomState.Value))
                return;
            // As when zoom is switched on, the AIQ band subtracts no frequency offset.
            m_display.BarGraph.BarMiddleX = m_span.Value > 0.0 ? m_zoomCF.Value - (m_adapterType == GpsaViewType.AIQ ? 0.0 : m_freqOffset.Value) : m_zoomCenterTime.Value;
            m_display.BarGraph.BarWidth = m_span.Value > 0.0 ? m_zoomSpan.Value : m_zoomTime.Value;
            m_display.RefreshAnnotation = true;
        }

        private void OnZoomCenterChanged(object sender, EventArgs e)
        {
            if ((!m_traceZoomOn.Value && !m_traceZoomState.Value))
                return;
            // The zoom center time only sets the position in zero span; in a frequency sweep the
            // band is placed by zoom CF.
            if (m_span.Value == 0.0)
            {
                m_display.BarGraph.BarMiddleX = m_zoomCenterTime.Value;
                m_display.RefreshAnnotation = true;
            }
        }

        private void OnZoomSpanChanged(object sender, EventArgs e)
        {
            if ((!m_traceZoomOn.Value && !m_traceZoomState.Value))
                return;
            // Zoom span only sets the width in a frequency sweep; in zero span the width comes
            // from the zoom time.
            if (m_span.Value > 0.0)
            {
                m_display.BarGraph.BarWidth = m_zoomSpan.Value;
                m_display.RefreshAnnotation = true;
            }
        }

        private void OnZoomTimeChanged(object sender, EventArgs e)
        {
            if ((!m_traceZoomOn.Value && !m_traceZoomState.Value))
                return;
            if (m_span.Value == 0.0)
            {
                // Zero span width is the zoom time, mirroring the choice made when zoom is
                // switched on.
                m_display.BarGraph.BarWidth = m_zoomTime.Value;
                m_display.RefreshAnnotation = true;
            }
        }

        private void OnThemeChanged(object sender, EventArgs e)
        {
            // The stored enum value is cast to Themes and converted before the palette is rebuilt,
            // so BarColor and LineColor below read the new theme's colors.
            m_display.BarGraphColors.Theme = ThemeUpdate.ConvertThemeType((Themes)m_themes.Value);
            m_display.BarGraphColors.UpdateColorTheme();
            // Applies the new palette to the band as it stands, whether it is showing zoom or
            // zone.
            m_display.BarGraph.BarColor = m_display.BarGraphColors.BarColor;
            m_display.BarGraph.LineColor = m_display.BarGraphColors.LineColor;
            m_display.RefreshAnnotation = true;
        }

        private void OnZoneSpanViewOn_ValueChanged(object sender, EventArgs e)
        {
            // Zone parameters are looked up on each call rather than cached in fields.
            IFrequencyParameter zoneCenter = m_state.SafeGet<IFrequencyParameter>("ZoneCenter");
            IFrequencyParameter zoneSpan = m_state.SafeGet<IFrequencyParameter>("ZoneSpan");
            IBooleanParameter zoneZoomWindowOn = m_state.SafeGet<IBooleanParameter>("ZoneSpanZoomWindowOn");
            // A zone band is drawn in orange for every view but AQ, overwriting any zoom band's
            // color, position and width.
            if (m_zoneSpanViewOn.Value && m_adapterType != GpsaViewType.AQ)
            {
                m_display.BarGraphColors.DefaultColor = System.Drawing.Color.DarkOrange;
                m_display.BarGraph.Visible = true;
                m_display.BarGraph.EnableAllBarAnnotations();
                m_display.BarGraph.ArrowVisible = false;
                m_display.BarGraph.CenterBarVisible = false;
                m_display.BarGraph.BarColor = m_display.BarGraphColors.BarColor;
                m_display.BarGraph.LineColor = m_display.BarGraphColors.LineColor;
                m_display.BarGraph.BarMiddleX = zoneCenter.Value;
                m_display.BarGraph.BarWidth = zoneSpan.Value;
                // When the zone zoom window is on, BarPower keeps its previous value instead of
                // taking the reference level.
                if (!zoneZoomWindowOn.Value)
                    m_display.BarGraph.BarPower = m_refLevel.Value;
            }
            else if (m_adapterType == GpsaViewType.AQ || (!m_traceZoomOn.Value && !m_traceZoomState.Value && !m_zoneSpanViewOn.Value))
            {
                m_display.BarGraph.Visible = false;
                m_display.BarGraph.DisableAllBarAnnotations();
            }
            m_display.RefreshAnnotation = true;
        }

        private void OnZoneCenter_ValueChanged(object sender, EventArgs e)
        {
            // Zone center changes move the band only while zone span view is on, so they do not
            // move a zoom band.
            if (!m_zoneSpanViewOn.Value)
                return;
            IFrequencyParameter zoneCenter = m_state.SafeGet<IFrequencyParameter>("ZoneCenter");
            m_display.BarGraph.BarMiddleX = zoneCenter.Value;
            m_display.RefreshAnnotation = true;
        }

        private void OnZoneSpan_ValueChanged(object sender, EventArgs e)
        {
            // As with the zone center, zone span changes only apply while the zone view is on.
            if (!m_zoneSpanViewOn.Value)
                return;
            IFrequencyParameter zoneSpan = m_state.SafeGet<IFrequencyParameter>("ZoneSpan");
            m_display.BarGraph.BarWidth = zoneSpan.Value;
            m_display.RefreshAnnotation = true;
        }

        private void OnRefLevelChanged(object sender, EventArgs e)
        {
            // Registered for both the reference level and the Y scale type, so switching the scale
            // re-reads the level in the matching unit.
            double yRefValue = m_refLevel.Value;
            ScaleType yScaleType = (ScaleType)m_yScaleType.Value;
            // On a voltage scale the level is read in microvolts through GetValue; other scale
            // types use Value as stored.
            if (yScaleType == ScaleType.Voltage)
                yRefValue = m_refLevel.GetValue(AntennaAmplitudeUnit.uV);
            m_display.BarGraph.BarPower = yRefValue;
            m_display.RefreshAnnotation = true;
        }
    }
}
