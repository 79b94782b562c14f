/*
 * Keeps the marker display parameters and the marker model parameters in step in both directions.
 * UpdateMarkerDisplayValues copies every marker's X value, and the selected marker's band width,
 * left and right, from the model into the display parameters. The other four methods copy a single
 * edited display value back into the model for the selected marker. All of them reach the
 * parameters through the same dictionary keys. The _fromTimerTick flag makes the four write-back
 * methods return at once while the display copy is running.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.ComplexSpectrum;

using Keysight.SA.Data;

namespace Xsa.Presentation.Common.Spec
{
    public class MarkerFunctionUtils
    {
        /// <summary>
        /// True only inside UpdateMarkerDisplayValues. It marks display writes that come from the
        /// model copy, not from user edits.
        /// </summary>
        private bool _fromTimerTick = false;

        /// <summary>
        /// The model-to-display copy. Values and units are written only when they differ, so
        /// unchanged parameters are not written again.
        /// </summary>
        public void UpdateMarkerDisplayValues(IDataDictionary data)
        {
            try
            {
                _fromTimerTick = true; //to prevent back propagation to UpdateMarker
                IIntParameter selectedMarker = data.SafeGet<IIntParameter>("SPEC_SelectedMarker");
                ITimeFreqParameterArray markerXValues = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerXValue");
                ITimeFreqParameterArray markerXValueDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerXValueDisplay");

                // The loop is bounded by the model array's size, so the display array must have at
                // least as many elements.
                for (int i = 0; i < markerXValues.Size; i++)
                {
                    if (markerXValueDisplays[i].Value != markerXValues[i].Value)
                    {
                        markerXValueDisplays[i].Value = markerXValues[i].Value;
                    }
                    if (markerXValueDisplays[i].InternalUnit != markerXValues[i].InternalUnit)
                    {
                        markerXValueDisplays[i].InternalUnit = markerXValues[i].InternalUnit;
                    }
                }

                // SPEC_SelectedMarker is 1-based, so marker 1 maps to index 0.
                int selectedIndex = selectedMarker.Value - 1;
                IEnumParameterArray markerFunctionTypes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerFunctionType");
                eBandFunctionType bandFunctionType = (eBandFunctionType)markerFunctionTypes[selectedIndex].Value;

                // Band values are copied only for the selected marker and only while its band
                // function is on. The displays of other markers keep their last values.
                if (bandFunctionType != eBandFunctionType.Off)
                {
                    ITimeFreqParameterArray markerFunctionBandWidths = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandWidth");
                    ITimeFreqParameterArray markerFunctionBandWidthDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandWidthDisplay");
                    ITimeFreqParameterArray markerFunctionBandLefts = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandLeft");
                    ITimeFreqParameterArray markerFunctionBandLeftDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandLeftDisplay");
                    ITimeFreqParameterArray markerFunctionBandRights = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandRight");
                    ITimeFreqParameterArray markerFunctionBandRightDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandRightDisplay");

                    if (markerFunctionBandWidthDisplays[selectedIndex].Value != markerFunctionBandWidths[selectedIndex].Value)
                    {
                        markerFunctionBandWidthDisplays[selectedIndex].Value = markerFunctionBandWidths[selectedIndex].Value;
                    }
                    if (markerFunctionBandLeftDisplays[selectedIndex].Value != markerFunctionBandLefts[selectedIndex].Value)
                    {
                        markerFunctionBandLeftDisplays[selectedIndex].Value = markerFunctionBandLefts[selectedIndex].Value;
                    }
                    if (markerFunctionBandRightDisplays[selectedIndex].Value != markerFunctionBandRights[selectedIndex].Value)
                    {
                        markerFunctionBandRightDisplays[selectedIndex].Value = markerFunctionBandRights[selectedIndex].Value;
                    }
                }
            }

            finally
            {
                _fromTimerTick = false; //allow input events to get through to UpdateMarker
            }
        }

        /// <summary>
        /// Pushes the selected marker's edited X display value into the model. It does nothing
        /// while the display copy runs, or when the marker is in fixed mode.
        /// </summary>
        public void UpdateMarkerXOnMarkerXDisplayValueChanged(IDataDictionary data)
        {
            if (_fromTimerTick)
            {
                return;
            }

            IIntParameter selectedMarker = data.SafeGet<IIntParameter>("SPEC_SelectedMarker");
            ITimeFreqParameterArray markerXValueDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerXValueDisplay");
            ITimeFreqParameterArray markerXValues = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerXValue");
            IEnumParameterArray markerModes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerMode");

            int selectedIndex = selectedMarker.Value - 1;
            eMarkerMode markerMode = (eMarkerMode)markerModes[selectedIndex].Value;

            if (markerMode == eMarkerMode.FixedMode)
            {
                return;
            }
            // NaN compares unequal to everything, so without the IsNaN test a NaN display value
            // would always be written into the model.
            if(!double.IsNaN(markerXValueDisplays[selectedIndex].Value)&& markerXValueDisplays[selectedIndex].Value != markerXValues[selectedIndex].Value)
            {
                markerXValues[selectedIndex].Value = markerXValueDisplays[selectedIndex].Value;
            }
        }

        /// <summary>
        /// Pushes the selected marker's band width display into the model. It is skipped during the
        /// display copy, in fixed mode, and when the band function is off.
        /// </summary>
        public void UpdateBandSpanOnBandSpanDisplayValueChanged(IDataDictionary data)
        {
            if (_fromTimerTick)
            {
                return;
            }

            IIntParameter selectedMarker = data.SafeGet<IIntParameter>("SPEC_SelectedMarker");
            ITimeFreqParameterArray markerFunctionBandWidths = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandWidth");
            ITimeFreqParameterArray markerFunctionBandWidthDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandWidthDisplay");
            IEnumParameterArray markerModes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerMode");
            IEnumParameterArray markerFunctionTypes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerFunctionType");

            int selectedIndex = selectedMarker.Value - 1;
            eMarkerMode markerMode = (eMarkerMode)markerModes[selectedIndex].Value;

            if (markerMode == eMarkerMode.FixedMode)
            {
                return;
            }
            // The band function type is read only after the fixed-mode check has passed.
            eBandFunctionType bandFunctionType = (eBandFunctionType)markerFunctionTypes[selectedIndex].Value;
            if (bandFunctionType == eBandFunctionType.Off)
            {
                return;
            }

            if (markerFunctionBandWidthDisplays[selectedIndex].Value != markerFunctionBandWidths[selectedIndex].Value)
            {
                markerFunctionBandWidths[selectedIndex].Value = markerFunctionBandWidthDisplays[selectedIndex].Value;
            }
        }

        /// <summary>
        /// Same as the band-width handler, but for the left band edge.
        /// </summary>
        public void UpdateBandLeftOnBandLeftDisplayValueChanged(IDataDictionary data)
        {
            if (_fromTimerTick)
            {
                return;
            }

            IIntParameter selectedMarker = data.SafeGet<IIntParameter>("SPEC_SelectedMarker");
            ITimeFreqParameterArray markerFunctionBandLefts = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandLeft");
            ITimeFreqParameterArray markerFunctionBandLeftDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandLeftDisplay");
            IEnumParameterArray markerModes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerMode");
            IEnumParameterArray markerFunctionTypes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerFunctionType");

            int selectedIndex = selectedMarker.Value - 1;
            eMarkerMode markerMode = (eMarkerMode)markerModes[selectedIndex].Value;

            if (markerMode == eMarkerMode.FixedMode)
            {
                return;
            }
            eBandFunctionType bandFunctionType = (eBandFunctionType)markerFunctionTypes[selectedIndex].Value;
            if (bandFunctionType == eBandFunctionType.Off)
            {
                return;
            }

            if (markerFunctionBandLeftDisplays[selectedIndex].Value != markerFunctionBandLefts[selectedIndex].Value)
            {
                markerFunctionBandLefts[selectedIndex].Value = markerFunctionBandLeftDisplays[selectedIndex].Value;
            }
        }

        /// <summary>
        /// Same as the band-width handler, but for the right band edge.
        /// </summary>
        public void UpdateBandRightOnBandRightDisplayValueChanged(IDataDictionary data)
        {
            if (_fromTimerTick)
            {
                return;
            }

            IIntParameter selectedMarker = data.SafeGet<IIntParameter>("SPEC_SelectedMarker");
            ITimeFreqParameterArray markerFunctionBandRights = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandRight");
            ITimeFreqParameterArray markerFunctionBandRightDisplays = data.SafeGet<ITimeFreqParameterArray>("SPEC_MarkerFunctionBandRightDisplay");
            IEnumParameterArray markerModes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerMode");
            IEnumParameterArray markerFunctionTypes = data.SafeGet<IEnumParameterArray>("SPEC_MarkerFunctionType");

            int selectedIndex = selectedMarker.Value - 1;
            eMarkerMode markerMode = (eMarkerMode)markerModes[selectedIndex].Value;

            if (markerMode == eMarkerMode.FixedMode)
            {
                return;
            }
            eBandFunctionType bandFunctionType = (eBandFunctionType)markerFunctionTypes[selectedIndex].Value;
            if (bandFunctionType == eBandFunctionType.Off)
            {
                return;
            }

            if (markerFunctionBandRightDisplays[selectedIndex].Value != markerFunctionBandRights[selectedIndex].Value)
            {
                markerFunctionBandRights[selectedIndex].Value = markerFunctionBandRightDisplays[selectedIndex].Value;
            }
        }
    }
}
