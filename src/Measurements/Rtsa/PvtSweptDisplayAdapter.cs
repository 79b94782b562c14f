//  Description: 
//
//  The PVT Display Adapter is responsible for setting up the configuration of the
//  time axis, the start stop times and so on.
//
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Keysight.Ccl.Api.Toolkit.Core;
using Keysight.Ccl.Api.Toolkit;
using Keysight.SA.Data;
using Keysight.SA.Signals;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.Rtsa;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Utils;
using Agilent.SA.Types;
using ApplicationRes = Agilent.SA.Application.ResourceCatalog;


namespace Agilent.SA.Measurements.Rtsa
{
    /// <summary>
    /// Derives the PVT time axis from three parameters: reference value, reference position and
    /// scale per division. On any change of these it recomputes the x range, trace coordinates and
    /// annotations on the display's thread. The frequency annotation hooks of the base class are
    /// disabled.
    /// </summary>
    public class PvtSweptDisplayAdapter : SweptGateDisplayAdapter
    {
        /// <summary>
        /// The axis spans ten divisions, so the range width is ten times the scale per division.
        /// </summary>
        private const int NUM_XDIV = 10;

        //Acquistion state objects
        private ITimeParameter m_pvtAcqTime;
        private ITimeParameter m_xRefLevel;
        private IEnumParameter m_xRefPosition;
        private ITimeParameter m_xScalePerDiv;
        private XAxisTimeDomain m_XAxisUtil;
        /// <summary>
        /// The start and stop parameters are not from the data dictionary. They only format the x1
        /// and x2 annotation text.
        /// </summary>
        private ITimeParameter m_xStartAnnot;
        private ITimeParameter m_xStopAnnot;

        public PvtSweptDisplayAdapter(GPSADisplay display, IDataDictionary state, GpsaViewType viewType)
            : base(display, state, viewType)
        {
            m_pvtAcqTime = state.SafeGet<ITimeParameter>("PvtSweepTime");
            m_xRefLevel = state.SafeGet<ITimeParameter>("PvtXRefValue");
            m_xRefPosition = state.SafeGet<IEnumParameter>("PvtXRefPosition");
            m_xScalePerDiv = state.SafeGet<ITimeParameter>("PvtXScalePerDiv");
            
            ////////////////////////////////////////////////////
            // Other objects that have to be configured
            ////////////////////////////////////////////////////
            
            m_xStartAnnot = new TimeParameter();
            m_xStartAnnot.FormatString = "{0:A4}s";
            m_xStartAnnot.Value = 0;
            
            m_xStopAnnot = new TimeParameter();
            m_xStopAnnot.FormatString = "{0:A4}s";
            m_xStopAnnot.Value = 0;

            // A single handler serves all three parameters, since each one changes the whole
            // range.
            EventHandler onXScaleValuesChanged = new EventHandler(OnXScaleValuesChanged);
            m_eventConnectionManager.Add(m_xRefLevel, onXScaleValuesChanged);
            m_eventConnectionManager.Add(m_xRefPosition, onXScaleValuesChanged);
            m_eventConnectionManager.Add(m_xScalePerDiv, onXScaleValuesChanged);

            InitializeOthers();
        }


        /// <summary>
        /// This override and the next two are left empty, so base frequency annotation and offset
        /// updates do nothing on this time axis.
        /// </summary>
        protected override void FormatFreqAnnot()
        {
        }

        protected override void OnXAnnotationChange(object sender, EventArgs e)
        {
        }

        protected override void OnFreqOffsetChanged(object sender, EventArgs arg)
        {
        }

        /// <summary>
        /// Sets the time axis from the current reference value, position and scale as well, so it
        /// holds before any of them changes.
        /// </summary>
        public override void SyncInitialState()
        {
            // Runs the range calculation once, so the axis matches the current settings before any
            // parameter change.
            base.SyncInitialState();
            OnXScaleValuesChanged(this, EventArgs.Empty);
        }

        private void InitializeOthers()
        {
            Dictionary<int, int> tickToMajorLineMapping = new Dictionary<int, int>();
            // Position value 0 maps to code 0.
            tickToMajorLineMapping.Add(0, 0);
            // The reference positions left, center and right map to XAxisTimeDomain's left,
            // center and right codes 0, 1 and 2.
            tickToMajorLineMapping.Add((int)XAxisRefPosition.Center, 1);
            tickToMajorLineMapping.Add((int)XAxisRefPosition.Right, 2);
            
            m_XAxisUtil = new XAxisTimeDomain(
                m_xRefLevel,
                m_xScalePerDiv,
                m_xRefPosition,
                tickToMajorLineMapping,
                NUM_XDIV);
        }

        /// <summary>
        /// Called only from the invoked delegate in CalculateXRange, so it runs on the display's
        /// thread.
        /// </summary>
        private void UpdateXAnnotations(double xMin, double xMax, double xScaleDiv)
        {
            m_xStartAnnot.Value = xMin;
            m_xStopAnnot.Value = xMax;

            m_display.Annotation.XAxis.X1.FormatedString = m_xStartAnnot.FormattedValue;
            m_display.Annotation.XAxis.X2.FormatedString = m_xStopAnnot.FormattedValue;
            m_display.SetUpXRange(xMin, xMax);

            m_display.Annotation.XAxis.FreqOffset.Value = xScaleDiv;
            // FormatValue must run before DisplayValue is read, since the chosen format depends on
            // the displayed number.
            m_display.Annotation.XAxis.FreqOffset.FormatValue();
            double displayValue = m_display.Annotation.XAxis.FreqOffset.DisplayValue;
            m_display.Annotation.XAxis.FreqOffset.FormatType = GetScaleDivFormatString(displayValue);

            m_display.RefreshAnnotation = true;
        }

        /// <summary>
        /// Relabels the sweep-time annotation as acquisition time, marks the sweep-time task and
        /// refreshes the annotations.
        /// </summary>
        protected override void RepaintSweepName(Object sender, EventArgs e)
        {
            ((SimpleTextDisplay)m_display.Annotation.XAxis.SweepTime).Name = ApplicationRes.SoftpanelResources.AcqTime;
            m_tasks.SweepTime = true;
            RefreshAnnot();
        }


        private void OnXScaleValuesChanged(object sender, EventArgs e)
        {
            // The reference position enum value is passed as an int code, matching the mapping
            // built in InitializeOthers.
            CalculateXRange(m_xRefLevel.Value, m_xScalePerDiv.Value, (int)m_xRefPosition.Value);
        }

        // Calculates the display range for the X-Axis based on the given parameters.
        private void CalculateXRange(double refLevel, double scalePerDiv, int xRefPos)
        {

            // The arguments are captured when the delegate is queued. The calculation itself runs
            // later on the display's thread.
            MethodInvoker invoke = delegate()
            {
                // The same calculation gives both edges; only the last flag differs, false for the
                // minimum and true for the maximum.
                double xMin = m_XAxisUtil.CalcXMinMax(refLevel, scalePerDiv, xRefPos, NUM_XDIV, false);
                double xMax = m_XAxisUtil.CalcXMinMax(refLevel, scalePerDiv, xRefPos, NUM_XDIV, true);

                // Trace coordinates are updated before the annotations, with the display's current
                // trace list.
                m_display.UpdateXCoordinate(xMin, xMax, m_display.TraceList.ToArray());

                UpdateXAnnotations(xMin, xMax, scalePerDiv);
            };

            ControlsHelper.SafeBeginInvoke(m_display, invoke);

        }

        /// <summary>
        /// Chooses digits by magnitude: below 10 "0.000", below 100 "00.00", below 1000 "000.0",
        /// otherwise "00.00". For example, 250 gives "000.0".
        /// </summary>
        private string GetScaleDivFormatString(double val)
        {
            string fmtString = string.Empty;

            if (val < 10)
            {
                fmtString = "0.000";
            }
            else if (val < 100)
            {
                fmtString = "00.00";
            }
            else if (val < 1000)
            {
                fmtString = "000.0";
            }
            else
            {
                fmtString = "00.00";
            }

            return fmtString;
        }

    }
}
