/*
 * Mirrors the measure-at-marker parameters from the data dictionary onto the MAMDisplayControl
 * held by the GPSADisplay. These parameters are the window switch, the position, the frequency,
 * three detector types with their values, the view type, the zoom-window flags and the theme. The
 * constructor looks each parameter up and registers its handler with an EventConnectionManager,
 * and ConnectEvents and DisconnectEvents switch those registrations on and off as a group. Every
 * handler queues its work on the display through ControlsHelper.SafeBeginInvoke, and most of them
 * run UpdateMeasureAtMarker. That method decides whether this adapter's panel should show, fills
 * in the frequency, side, detectors, values and colours, and finishes with UpdateMAM.
 */
using System;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.GpsaEngine;
using Agilent.SA.Graph;
using Agilent.SA.GpsaTypes;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Presentation.Measurement;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xsa.Presentation.DrawEngineBase;
using Agilent.SA.Utils;

namespace Agilent.SA.GPSA
{
	/// ------------------------------------------------------------------------------------
	/// <summary>
	/// Handles the display adapter class
	/// </summary>
	/// ------------------------------------------------------------------------------------
	public class MaMDisplayAdapter
	{
		#region Variables
		protected IDataDictionary m_data;
        protected GPSADisplay m_display;
        private MAMDisplayControl m_mamDisplay;

		protected EventConnectionManager m_eventConnectionManager;
		private GpsaViewType m_adapterType;

		private IEnumParameter m_mamPosition;
		private IBooleanParameter m_mamWindow;
		private IFrequencyParameter m_mamFrequency;
		private IAmplitudeParameterArray m_mamDetValue;
		private IEnumParameterArray m_mamDetector;
		private ColorThemes m_colorThemes;

        private IEnumParameter m_viewType;
        private IBooleanParameter m_zoneSpanWindowOn;
        private IBooleanParameter m_traceZoomWindowOn;

		#endregion Variables

		#region Ctor

		/// ----------------------------------------------------------------------------
		/// <summary>
		/// Constructor that is identical to the ControlInitialize plus making the class
		/// </summary>
		/// <param name="display">GPSADisplay</param>
		/// <param name="data">Data dictionary</param>
		/// ----------------------------------------------------------------------------
		public MaMDisplayAdapter(GPSADisplay display, IDataDictionary data, GpsaViewType adapterType)
		{
            // Stored before Initialization runs; UpdateMeasureAtMarker later compares it with the
            // live ViewType to decide whether this adapter owns the panel in LTE and NR5G views.
            m_adapterType = adapterType;
            Initialization(display, data);
            // The control and themes are read from the display here, after Initialization;
            // Initialization itself refreshes themes through m_display.Themes rather than
            // m_colorThemes.
            m_mamDisplay = display.MaMDisplay;
			m_colorThemes = display.Themes;
		}

		/// ----------------------------------------------------------------------------
		/// <summary>
		/// The joint data needed to initialize for Operation, two constructors
		/// </summary>
		/// <param name="display">GPSADisplay</param>
		/// <param name="data">Data dictionary</param>
		/// ----------------------------------------------------------------------------
        private void Initialization(GPSADisplay display, IDataDictionary state)
        {
            m_display = display;
            m_data = state;
            m_eventConnectionManager = new EventConnectionManager();
            // MAM Windows
            m_mamWindow = m_data.SafeGet<IBooleanParameter>("MAMWindow");
            m_mamPosition = m_data.SafeGet<IEnumParameter>("MAMPosition");
            m_mamFrequency = m_data.SafeGet<IFrequencyParameter>("MAMFrequency");
            m_mamDetValue = m_data.SafeGet<IAmplitudeParameterArray>("MAMDetValue");
            m_mamDetector = m_data.SafeGet<IEnumParameterArray>("MAMDetector");
            m_viewType = m_data.SafeGet<IEnumParameter>("ViewType");
            m_zoneSpanWindowOn = m_data.SafeGet<IBooleanParameter>("ZoneSpanZoomWindowOn");
            m_traceZoomWindowOn = m_data.SafeGet<IBooleanParameter>("TraceZoomWindowActive");
            m_eventConnectionManager.Add(m_mamWindow, MAM_ValueChanged);
            m_eventConnectionManager.Add(m_mamPosition, MAM_ValueChanged);
            m_eventConnectionManager.Add(m_mamFrequency, MAM_FreqValueChanged);
            // Indexes 0 to 2 of MAMDetValue and MAMDetector are registered one by one, so both
            // arrays must hold at least three elements, matching the three detector slots on the
            // control.
            m_eventConnectionManager.Add(m_mamDetValue[0], MAM_ValueChanged);
            m_eventConnectionManager.Add(m_mamDetValue[1], MAM_ValueChanged);
            m_eventConnectionManager.Add(m_mamDetValue[2], MAM_ValueChanged);
            m_eventConnectionManager.Add(m_mamDetector[0], MAM_DetectorChanged);
            m_eventConnectionManager.Add(m_mamDetector[1], MAM_DetectorChanged);
            m_eventConnectionManager.Add(m_mamDetector[2], MAM_DetectorChanged);
            // The theme parameter is only used for its change event and is not kept in a field.
            var themeDataParameter = m_data.SafeGet<IEnumParameter>("Themes");
            m_eventConnectionManager.Add(themeDataParameter, ThemeChanged);
            // Refreshes the themes once during construction, with false as the argument.
            m_display.Themes.UpdateThemes(false);
            m_eventConnectionManager.Add(m_viewType, MAM_ValueChanged);


            // The two zoom-window flags trigger a refresh because UpdateMeasureAtMarker uses them
            // to choose which adapter shows the panel.
            m_eventConnectionManager.Add(m_zoneSpanWindowOn, MAM_ValueChanged);
            m_eventConnectionManager.Add(m_traceZoomWindowOn, MAM_ValueChanged);
        }

		/// ----------------------------------------------------------------------------
		/// <summary>
		/// Makes the event connections
		/// </summary>
		/// ----------------------------------------------------------------------------
		public virtual void ConnectEvents()
		{
			m_eventConnectionManager.ConnectEvents();
		}

		/// ----------------------------------------------------------------------------
		/// <summary>
		/// Breaks down the event connections
		/// </summary>
		/// ----------------------------------------------------------------------------
		public virtual void DisconnectEvents()
		{
			m_eventConnectionManager.DisconnectEvents();

			// Only an NR5G view has the panel updated with false on disconnect; in other views the
			// panel is left in its current state.
			GpsaViewType viewType = (GpsaViewType)m_viewType.Value;
			if (viewType == GpsaViewType.Nr5g)
			{
				UpdateMAM(false);
			}
		}

		/// ----------------------------------------------------------------------------
		/// <summary>
		/// Parameters that are updated to mamDisplay
		/// </summary>
		/// ----------------------------------------------------------------------------
		#region MAM methods

		private void SetMamThemes()
		{
			// Copies the current theme colours onto the control and sets its DirtyBit.
			m_mamDisplay.MamBackColor = m_colorThemes.BackColor;
			m_mamDisplay.MamForeColor = m_colorThemes.NormalAnnotColor;
			m_mamDisplay.DirtyBit = true;
		}

		private void SetMamPosition(Agilent.SA.Types.LeftRight mamPosition)
		{
            if (mamPosition == Agilent.SA.Types.LeftRight.Left)
			{
                // The left side places the panel 5 pixels inside the graticule's left edge.
                m_mamDisplay.MamPosition = m_display.Graticule.DrawArea.X + 5;
            }
            else
			{
                // For example, with DrawArea.Right = 800 and Width = 200, this gives 800 - 200 - 5
                // + 2 = 597, leaving a net 3-pixel gap from the right edge.
                m_mamDisplay.MamPosition = m_display.Graticule.DrawArea.Right - m_mamDisplay.Width - 5 + 2;
            }
            SetMamPosition2(mamPosition);           
		}
        private void SetMamPosition2(Agilent.SA.Types.LeftRight mamPosition)
        {
            // Keeps the chosen side as an enum on the control, alongside the pixel offset set
            // above.
            m_mamDisplay.MamPosition2 = mamPosition;
        }
	    private void SetDetectorTypes(DetectorMAM detectorType, int i)
		{
			// Slots 0 to 2 map to the three detector properties; any other index is ignored.
			switch (i)
			{
				case 0: m_mamDisplay.Detector0 = detectorType; break;
				case 1: m_mamDisplay.Detector1 = detectorType; break;
				case 2: m_mamDisplay.Detector2 = detectorType; break;
				default: break;
			}
		}

		/// <summary>
		/// Receives the formatted text for a slot, while SetDetectorValues2 receives the raw number
		/// for the same slot; both are set on every refresh.
		/// </summary>
		private void SetDetectorValues(string detectorValue, int i)
		{
			switch (i)
			{
				case 0: m_mamDisplay.DetectorVal0 = detectorValue; break;
				case 1: m_mamDisplay.DetectorVal1 = detectorValue; break;
				case 2: m_mamDisplay.DetectorVal2 = detectorValue; break;
				default: break;
			}
		}
		private void SetDetectorValues2(double detectorValue, int i)
		{
			switch (i)
			{
				case 0: m_mamDisplay.DetectorVal0_ = detectorValue; break;
				case 1: m_mamDisplay.DetectorVal1_ = detectorValue; break;
				case 2: m_mamDisplay.DetectorVal2_ = detectorValue; break;
				default: break;
			}
		}

		private void SetFrequency(string mamFrequency)
		{
			m_mamDisplay.MamFrequency = mamFrequency;
		}

		private void UpdateMAM(bool blnWindow)
		{
			MethodInvoker updateMAM = () =>
			{
				// Runs on the display's thread, so the top offset is recomputed from the graticule
				// each time, just before the flag is passed to the control.
				m_mamDisplay.Top = m_display.Graticule.DrawArea.Top + 41; //41 got from Magnifier Offset
				m_mamDisplay.UpdateMAM(blnWindow);
			};
			ControlsHelper.SafeBeginInvoke(m_display, updateMAM);
		}
		#endregion MAM methods
		#endregion Ctor

		#region Events
		/// ----------------------------------------------------------------------------
		/// <summary>
		/// The MAM Changed methods
		/// </summary>
		/// ----------------------------------------------------------------------------
        private void MAM_DetectorChanged(object sender, EventArgs e)
        {
            // Finds which of the three detector parameters raised the event and resets that slot's
            // value to -999, so a reading from the previous detector is not shown; the log-unit
            // branch in UpdateMeasureAtMarker checks for this -999.
            int curr = m_mamDetector.FindIndex(sender);
            m_mamDetValue[curr].Value = -999;
			MethodInvoker updateMAM = () =>
			{
				UpdateMeasureAtMarker();
			};
			ControlsHelper.SafeBeginInvoke(m_display, updateMAM);
		}

		private void MAM_ValueChanged(object sender, EventArgs e)
		{
			MethodInvoker updateMAM = () =>
			{
				UpdateMeasureAtMarker();
			};
			ControlsHelper.SafeBeginInvoke(m_display, updateMAM);
		}

		private void MAM_FreqValueChanged(object sender, EventArgs e)
		{
			MethodInvoker updateFreq = () =>
			{
				// A frequency change only rewrites the frequency text and does not run the full
				// refresh.
				SetFrequency(InsertWhiteSpace.Format(m_mamFrequency.FormattedValue));
			};
			ControlsHelper.SafeBeginInvoke(m_display, updateFreq);
		}

		private void ThemeChanged(object sender, EventArgs e)
		{
			MethodInvoker setMAMThemes = () =>
			{
				// A theme change runs the full refresh, which ends by reapplying colours through
				// SetMamThemes.
				UpdateMeasureAtMarker();
			};
			ControlsHelper.SafeBeginInvoke(m_display, setMAMThemes);
		}

		public void UpdateMeasureAtMarker()
		{
			// With the window switched off, the panel is updated with false whatever the view
			// type.
			if (!m_mamWindow.Value)
			{
				UpdateMAM(false);
			}
			else
			{			
                // The view type is read fresh from the dictionary instead of through the
                // m_viewType field.
                IEnumParameter viewType = m_data.SafeGet<IEnumParameter>("ViewType");
                GpsaViewType mode = (GpsaViewType) viewType.Value;
                // In LTE, when TraceZoomWindowActive is true only a non-LTE adapter updates, and
                // when it is false only the LTE adapter updates. NR5G applies the same rule with
                // ZoneSpanZoomWindowOn. Every other view type skips this check, so the adapter
                // always updates.
                if (mode == GpsaViewType.Lte || mode == GpsaViewType.Nr5g)
                {
                    bool doUpdateMAM = false;
                    if (mode == GpsaViewType.Lte)
                    {
                        IBooleanParameter traceZoomWindowOn = m_data.SafeGet<IBooleanParameter>("TraceZoomWindowActive");
                        if (traceZoomWindowOn.Value)
                        {
                            if (m_adapterType != GpsaViewType.Lte)
                            {
                                doUpdateMAM = true;
                            }
                        }
                        else if (m_adapterType == GpsaViewType.Lte)
                        {
                            doUpdateMAM = true;
                        }
                    }

                    if (mode == GpsaViewType.Nr5g)
                    {
                        IBooleanParameter zoneSpanZoomWindowOn = m_data.SafeGet<IBooleanParameter>("ZoneSpanZoomWindowOn");
                        if (zoneSpanZoomWindowOn.Value)
                        {
                            if (m_adapterType != GpsaViewType.Nr5g)
                            {
                                doUpdateMAM = true;
                            }
                        }
                        else if (m_adapterType == GpsaViewType.Nr5g)
                        {
                            doUpdateMAM = true;
                        }
                    }

                    // The adapter that does not own the panel in this state updates it with false
                    // and stops before touching any values.
                    if (!doUpdateMAM)
                    {
                        UpdateMAM(false);
                        return;
                    }
                }

                IFrequencyParameter mamFreq = m_data.SafeGet<IFrequencyParameter>("MAMFrequency");
                IEnumParameterArray mamDet = m_data.SafeGet<IEnumParameterArray>("MAMDetector");
                IAmplitudeParameterArray mamDetValue = m_data.SafeGet<IAmplitudeParameterArray>("MAMDetValue");
                IEnumParameter mamPosition = m_data.SafeGet<IEnumParameter>("MAMPosition");
                // needed for Linear Standalone setting
                IBooleanParameter averageState = m_data.SafeGet<IBooleanParameter>("Average State");
                // Starts at 4 significant digits; only the linear-unit branch below writes it into
                // a format string.
                int yUnitSig = 4;

                SetFrequency(InsertWhiteSpace.Format(mamFreq.FormattedValue));
                SetMamPosition((LeftRight)mamPosition.Value);

                for (int i = 0; i < 3; i++)
                {
                    SetDetectorTypes((DetectorMAM)mamDet[i].Value, i);
                    // For linear units other than volts, the format becomes "{0:A6}" plus the unit
                    // name when averaging is on, and "{0:A4}" plus the unit name otherwise. In
                    // volts the existing FormatString is left unchanged.
                    if (m_display.IsYLinUnit())
                    {
                        if (m_display.YUnitConversion.CurrentUnit != YUnitType.V)
                        {
                            yUnitSig = (averageState.Value) ? 6 : 4;
                            mamDetValue[i].FormatString = "{0:A" + yUnitSig.ToString() + "}" + m_display.YUnitConversion.CurrentUnit;
                        }
                    }
                    else
                    {
						//Do not set sig to 2 when sync load not being triggered, then the -999 will be shown							                        
						if (mamDetValue[i].Value != -999)
						{
                            if (!averageState.Value)
                            {
                                yUnitSig = 2;
                            }
                            else
                            {
                                yUnitSig = 3;
                            }
                        }                        
					}
                    // Each slot gets both the formatted text, which uses the FormatString set
                    // above, and the raw amplitude, which may be the -999 reset value.
                    SetDetectorValues(mamDetValue[i].FormattedValue, i);
                    SetDetectorValues2(mamDetValue[i].Value, i);
                }

                // Colours are reapplied on every refresh, and only then is the panel updated with
                // true.
                SetMamThemes();
                UpdateMAM(true);
            }			
		}
        #endregion
    }
}
