#pragma warning disable 1591

using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Graph;
using Agilent.SA.Types;
using Keysight.Ccl.Api;
using Keysight.SA.Data;
using Agilent.SA.Measurements;
using ScaleType = Agilent.SA.Types.ScaleType;
using DisplayScaleType = Agilent.SA.Graph.ScaleType;
using UnitConversions = Keysight.Ccl.Api.UnitConversions;

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// This adapter links the amplitude axis display to associated events and parameters.
    /// </summary>
    public class AnnotYDisplayAdapter
    {
        private EventConnectionManager m_eventConnectionManager;
        private GPSADisplay m_display;
        
        private IRelativeAmplitudeParameter m_scalePdiv;
        private IAmplitudeParameter m_refLevelUI;
        private IAmplitudeParameter m_yAnnot;
        private IAmplitudeUnitParameter m_yUnit;
        private IImpedanceParameter m_imp;
        private IEnumParameter m_yScaleType;
        private IDataDictionary m_state;
        private IRelativeAmplitudeParameter m_normReflvl;
        private IBooleanParameter m_normState;
        private IIntParameter m_normRefPos;

        /// <summary>
        /// Creates a YDisplayAdapter and connects it to the associated data model.
        /// Note that this constructor assumes the state contains the names "YScalePerDiv",
        /// "ReferenceLevel" and "YRefValue".  
        /// </summary>
        /// <param name="display">GPSA display object whose YScalePerDiv, and Y placement parameters will be adapted.</param>
        /// <param name="state">Measurement state dictionary that contains the parameters needed for this adapter.</param>
        public AnnotYDisplayAdapter(
            GPSADisplay display,
            IDataDictionary state)
        {
            m_display = display;
            m_state = state;

            m_eventConnectionManager = new EventConnectionManager();
            InitializeDataObjects("YScalePerDiv", "ReferenceLevel", "YRefValue");
            InitializeEvents();
            InitializeOthers();
        }

        /// <summary>
        /// Creates a YDisplayAdapter and connects it to the associated data model.
        /// </summary>
        /// <param name="scalePerDivName">Name of RelativeAmplitudeParameter that drives the per-Div scale on the Y axis.</param>
        /// <param name="refLevelName">Name of AmplitudeParameter that drives the Y axis reference on the amplitude axis.</param>
        /// <param name="refLevelUIName">Name of AmplitudeParameter that drives the Y axis reference on the UI.</param>
        /// <param name="display">GPSA display object whose YScalePerDiv, and Y placement parameters will be adapted.</param>
        /// <param name="state">Measurement state dictionary that contains the parameters needed for this adapter.</param>
        public AnnotYDisplayAdapter(
            string scalePerDivName,
            string refLevelName,
            string refLevelUIName,
            GPSADisplay display,
            IDataDictionary state)
        {
            m_display = display;
            m_state = state;

            m_eventConnectionManager = new EventConnectionManager();
            InitializeDataObjects(scalePerDivName, refLevelName, refLevelUIName);
            InitializeEvents();
            InitializeOthers();
        }

        /// <summary>
        /// Initializes the data objects
        /// </summary>
        private void InitializeDataObjects(
            string scalePerDivName,
            string refLevelName,
            string refLevelUIName)
        {
            m_yUnit = m_state.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
            m_imp = m_state.SafeGet<IImpedanceParameter>("Impedance");
            m_refLevelUI = m_state.SafeGet<IAmplitudeParameter>(refLevelUIName);
            m_scalePdiv = m_state.SafeGet<IRelativeAmplitudeParameter>(scalePerDivName);
            m_yScaleType = m_state.SafeGet<IEnumParameter>("Y Scale Type");

            m_normReflvl = m_state.SafeGet<IRelativeAmplitudeParameter>("NormalizeRefLevel");
            m_normState = m_state.SafeGet<IBooleanParameter>("NormalizeState");
            m_normRefPos = m_state.SafeGet<IIntParameter>("NormalizeRefPosition");

            m_yAnnot = new AmplitudeParameter
            {
                AmplitudeUnit = m_yUnit,
                Impedance = m_imp,
                Key = "YAnnotation",
                FormatString = "{0:A3} dBm"
            };
        }

        /// <summary>
        /// InitializeEvents
        /// </summary>
        private void InitializeEvents()
        {
            m_eventConnectionManager.Add(m_yUnit, OnYUnitChanged);
            m_eventConnectionManager.Add(m_imp, OnYUnitChanged);
            m_eventConnectionManager.Add(m_refLevelUI, OnRefLevelUIChanged);
            m_eventConnectionManager.Add(m_scalePdiv, OnScalePDivChanged);
            m_eventConnectionManager.Add(m_yScaleType, OnYScaleTypeChanged);

            m_eventConnectionManager.Add(m_normReflvl, NormReflvlChanged);
            m_eventConnectionManager.Add(m_normState, NormStateChanged);
            m_eventConnectionManager.Add(m_normRefPos, NormRefPosChanged);

            // Pushes the current settings onto the display once at construction, since the
            // handlers otherwise only run on later changes.
            OnRefLevelUIChanged(this, null);
            OnScalePDivChanged(this, null);
            OnYScaleTypeChanged(this, null);
        }

        private void InitializeOthers()
        {
            // Labels use externally formatted strings, so every label text must be set by this
            // adapter.
            m_display.YRef.UseExternalFormat = true;
            // The linear axis always starts at zero; only its top (YMaxLin) follows the reference
            // level.
            m_display.Coordinate.YMinLin = 0;
            for (int i = 0; i < m_display.Graticule.YSideAnnotation.Length; i++)
            {
                m_display.Graticule.YSideAnnotation[i].UseExternalFormat = true;
            }
            UpdateSideAnnotation(this, null);
        }

        /// <summary>
        /// Connects the Adapter's event handlers to the data parameter events.
        /// </summary>
        public virtual void ConnectEvents()
        {
            m_eventConnectionManager.ConnectEvents();
        }

        /// <summary>
        /// Disconnects the Adapter's event handlers from the data parameter events.
        /// </summary>
        public virtual void DisconnectEvents()
        {
            m_eventConnectionManager.DisconnectEvents();
        }

        /// <summary>
        /// Updates the Y-axis reference as a new reference when reference trace is on.
        /// </summary>
        private void UpdateReference(object sender, EventArgs e)
        {
            // Normalization parameters are optional in the state; with no NormalizeState the plain
            // reference level from OnRefLevelUIChanged stays in charge.
            if (m_normState == null)
                return;

            if (!m_normState.Value)
                return;

            // The normalized reference level sits at division m_normRefPos, so the top of the
            // graticule is raised by the divisions between that position and the top times the
            // scale. With 10 divisions, position 8, 2 dB per division and level 0, the top reads 0
            // + (10 - 8) * 2 = 4 dB.
            m_display.Coordinate.ReferenceLvl = m_normReflvl.Value + (m_display.Coordinate.YDivision - m_normRefPos.Value)
                                            * m_scalePdiv.Value;

            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// NormRefPosChanged
        /// </summary>
        private void NormRefPosChanged(object sender, EventArgs e)
        {
            if (!m_normState.Value)
                return;

            m_display.RefPosSymbols.RefPosition = m_normRefPos.Value;
            UpdateReference(sender, e);
        }

        /// <summary>
        /// NormReflvlChanged
        /// </summary>
        private void NormReflvlChanged(object sender, EventArgs e)
        {
            if (!m_normState.Value)
                return;

            m_display.YRef.FormatedString = m_normReflvl.FormattedValue;
            UpdateReference(sender, e);
        }

        /// <summary>
        /// NormStateChanged
        /// </summary>
        private void NormStateChanged(object sender, EventArgs e)
        {
            if (m_normState.Value)
            {
                m_display.YRef.FormatedString = m_normReflvl.FormattedValue;
                for (int i = 0; i < m_display.Graticule.YSideAnnotation.Length; i++)
                {
                    m_display.Graticule.YSideAnnotation[i].Visible = false;
                }
                // The normalized view is always shown in dB, whatever the Y axis unit setting is.
                m_display.YUnitConversion.CurrentUnit = YUnitType.Db;
                m_display.RefPosSymbols.On = true;
                m_display.RefPosSymbols.RefPosition = m_normRefPos.Value;
                UpdateReference(sender, e);
            }
            else
            {
                for (int i = 0; i < m_display.Graticule.YSideAnnotation.Length; i++)
                {
                    m_display.Graticule.YSideAnnotation[i].Visible = true;
                }
                // Switching normalization off restores the unit-driven reference and labels that
                // were frozen while it was on.
                OnYUnitChanged(this, null);
                OnRefLevelUIChanged(this, null);
                m_display.RefPosSymbols.On = false;
            }
            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// OnYUnitChanged
        /// </summary>
        private void OnYUnitChanged(object sender, EventArgs e)
        {
            OnRefLevelUIChanged(this, null);
        }

        /// <summary>
        /// Occurs when ylogDvisionChanged is fired.
        /// </summary>
        private void OnScalePDivChanged(object sender, EventArgs e)
        {
            // Scale changes move every side label and, when normalized, the computed reference
            // level.
            m_display.Coordinate.YScalePerDiv = m_scalePdiv.Value;

            // need to update the side annotation
            UpdateSideAnnotation(this, null);

            // need to update reference position
            UpdateReference(this, null);

            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// UpdateSideAnnotation
        /// </summary>
        private void UpdateSideAnnotation(object sender, EventArgs e)
        {
            if ((m_yAnnot == null) || (m_yScaleType == null))
                return;

            // The display scale is synced before labels are computed, as GetYAnnotVal depends on
            // the display's log or linear mode.
            this.SyncScaleType();

            UpdateYAnnotFormat(m_yAnnot);

            if ((ScaleType)m_yScaleType.Value == ScaleType.Log)
            {

                // This uses inclusive bounds, so there is one label per graticule line: 10
                // divisions give 11 labels, indices 0 to 10.
                for (int i = 0; i <= m_display.Graticule.YDivision; i++)
                {
                    // Get the annotation value
                    double val = m_display.Coordinate.GetYAnnotVal(i);
                    // on log scale have it rounded.
                    val = Math.Round(val, 3);

                    m_yAnnot.SetValue(AntennaAmplitudeUnit.Dbm, val);
                    // Update the annotation
                    UpdateSideAnnot(i);
                }
                return;
            }

            for (int i = 0; i <= m_display.Coordinate.YDivision; i++)
            {
                // Get the annotation value
                double val = m_display.Coordinate.GetYAnnotVal(i);
                // On a linear scale the annotation values are taken as volts.
                m_yAnnot.SetValue(AntennaAmplitudeUnit.Volts, val);
                // Update the annotation
                UpdateSideAnnot(i);
            }
        }

        private void OnRefLevelUIChanged(object sender, EventArgs e)
        {
            // While normalization is on, the reference level and its label come from the normalize
            // parameters, so UI reference changes are ignored until it is switched off.
            if ((m_normState == null) || ((m_normState != null) && !(m_normState.Value)))
            {
                m_display.Coordinate.ReferenceLvl = m_refLevelUI.Value;
                YDisplayUnit.Update(m_display, m_yUnit);
                // YDisplayUnit.Update must run first because the unit type copied here and the
                // format chosen next both read the display's current unit.
                m_display.YRef.UnitType = m_display.YUnitConversion.CurrentUnit;

                UpdateRLAnnotFormat(m_refLevelUI);
                m_display.YRef.FormatedString = m_refLevelUI.FormattedValue;

                // The linear scale tops out at the reference level expressed as an RMS voltage
                // into the current impedance, so a changed reference or impedance also moves the
                // linear axis.
                m_display.Coordinate.YMaxLin = UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(m_display.Coordinate.ReferenceLvl, m_imp.Value);
                // Side labels are derived from ReferenceLvl and YMaxLin, so they must be rebuilt
                // after both are set.
                this.UpdateSideAnnotation(this, null);

                m_display.RefreshAnnotation = true;
            }
        }

        /// <summary>
        /// OnYScaleTypeChanged
        /// </summary>
        private void OnYScaleTypeChanged(object sender, EventArgs e)
        {
            this.SyncScaleType();
            this.UpdateSideAnnotation(this, null);

            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// UpdateRLAnnotFormat
        /// </summary>
        /// <param name="ampParm"></param>
        private void UpdateRLAnnotFormat(IAmplitudeParameter ampParm)
        {
            // Linear units get four significant digits with the unit appended directly; log units
            // get two decimals and a space before the unit.
            if (m_display.YUnitConversion.IsLinUnit(m_display.YUnitConversion.CurrentUnit))
            {
                ampParm.FormatString = "{0:A4}" + m_display.YRef.Unit;
                return;
            }

            ampParm.FormatString = "{0:F2} " + m_display.YRef.Unit;
        }

        /// <summary>
        /// UpdateYAnnotFormat
        /// </summary>
        /// <param name="ampParm"></param>
        private void UpdateYAnnotFormat(IAmplitudeParameter ampParm)
        {
            // Linear labels are wider, so the graticule's left margin is widened to fit them.
            const int yAnnotMarginLinear = 62;
            const int yAnnotMarginLog = 40;

            if (m_display.YUnitConversion.IsLinUnit(m_display.YUnitConversion.CurrentUnit))
            {
                ampParm.FormatString = "{0:A3}" + m_display.YRef.Unit;
                m_display.Graticule.XMarginLeft = yAnnotMarginLinear;
                return;
            }

            ampParm.FormatString = "{0:A3} " + m_display.YRef.Unit;
            m_display.Graticule.XMarginLeft = yAnnotMarginLog;
        }

        /// <summary>
        /// Updates ylog-scale side annotation
        /// </summary>
        /// <param name="i">index of side annotation</param>
        private void UpdateSideAnnot(int i)
        {
            var strAmp = m_yAnnot.FormattedValue;
            if (m_display.YUnitConversion.IsLogUnit(m_display.YUnitConversion.CurrentUnit))
            {
                // In log units only the number before the first space is kept, so the unit text is
                // left off the side labels.
                int charLoc = strAmp.IndexOf(' ');

                if ((charLoc < strAmp.Length) && (charLoc > 0))
                {
                    // Numbers are cut to five characters, such as "-59.99". A leading match of the
                    // "0.00" pattern, where '.' matches any character, shows plain "0.00".
                    if (charLoc > 5)  //-59.99
                    {
                        charLoc = 5; //need to include the '.'
                        var zeroForm = new System.Text.RegularExpressions.Regex(@"^0.00");
                        if (zeroForm.IsMatch(strAmp.Substring(0, charLoc)))
                            strAmp = "0.00";
                        else
                            strAmp = strAmp.Substring(0, charLoc);
                    }
                    else
                        strAmp = strAmp.Substring(0, charLoc);
                }
            }
            m_display.Graticule.YSideAnnotation[i].FormatedString = strAmp;
        }

        private void SyncScaleType()
        {
            // Any scale type other than Log or Lin leaves the display scale unchanged.
            if ((ScaleType)m_yScaleType.Value == ScaleType.Log)
                m_display.YScale = DisplayScaleType.Log;
            else if ((ScaleType)m_yScaleType.Value == ScaleType.Lin)
                m_display.YScale = DisplayScaleType.Lin;
        }
    }
}
