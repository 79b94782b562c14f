using System;
using Keysight.SA.Data;
using Agilent.SA.Utils;
using System.Collections.Generic;

namespace Agilent.SA.Measurements
{

    /// <summary>
    /// Measurement X-scale logic is shared by modulation analysis measurements (GSM,WCDMA,CDMA2000,etc),
    /// as well as Spectrogram (X-scale time).
    /// Models X Axis with parameters XRefLevel and XScalePerDiv
    /// </summary>
    public class XAxisTimeDomain
    {                                          
        /// <summary>
        /// Position codes used internally; instrument enum values are translated to these through
        /// _xRefPosMap before any switch on them.
        /// </summary>
        public const int XREFPOS_LEFT = 0;
        public const int XREFPOS_CENTER = 1;
        public const int XREFPOS_RIGHT = 2;
        /// <summary>
        /// Readonly but assignable in the constructor, so each instance can carry its own division
        /// count; it is not shared across instances.
        /// </summary>
        public readonly int NUM_XDIV = 10;

        private IDoubleParameter _xRefLevelData;
        private IDoubleParameter _xScalePerDivData;
        private IEnumParameter _xRefPositionData;
        private ITimeParameter _xMinMaxVal;

        /// <summary>
        /// Map of the XRefPosition enum numerical value and the enum type XREFPOS's value.
        /// The key is the enum numerical value and the value is the enum typed value
        /// </summary>
        private Dictionary<int, int> _xRefPosMap;

        /// <summary>
        /// Construct X-axis logic to define X minimum and maximum value, as well as the 
        /// text that describes how the min/max value is displayed to the user..
        /// </summary>
        /// <param name="xRefLevelData"></param>
        /// <param name="xScalePerDivData"></param>
        /// <param name="xRefPositionData"></param>
        /// <param name="xRefPosMap">
        /// The IEnumParameter enum type can not be defined.  In order to get the IEnumParameter enum type XREFPOS_LEFT, XREFPOS_CENTER, XREFPOS_RIGHT
        /// its underlying integer value must be mapped to The Agilent.SA.Measurements.XAxisTimeDomain constants.
        /// Specify this mapping with xRefPosMap param, this is a dictionary that contains 3 pairs; 
        /// each pair has key XAxisTimeDomain constant (either XREFPOS_LEFT, XREFPOS_CENTER, and XREFPOS_RIGHT)
        /// which is mapped to the instrument specific enum type value.
        /// Example:
        /// If instrument's IEnumParameter implements its enum type as follows
        /// enum XREFPOS { TAU_LEFT, TAU_CENTER, TAU_RIGHT} 
        /// then construct xRefPosMap as follows:
        /// xRefPosMap.Add(XAxisTimeDomain.XREFPOS_LEFT, (int) XREFPOS.TAU_LEFT);
        /// xRefPosMap.Add(XAxisTimeDomain.XREFPOS_CENTER, (int) XREFPOS.TAU_CENTER);
        /// xRefPosMap.Add(XAxisTimeDomain.XREFPOS_RIGHT, (int) XREFPOS.TAU_RIGHT);
        /// </param>        
        /// <param name="numXDivision">
        /// max for GC is 21 (default is 10)
        /// </param>
        public XAxisTimeDomain(IDoubleParameter xRefLevelData, IDoubleParameter xScalePerDivData, IEnumParameter xRefPositionData, Dictionary<int, int> xRefPosMap = null, int numXDivision = 10)
        {
            _xRefLevelData = xRefLevelData;
            _xScalePerDivData = xScalePerDivData;
            _xRefPositionData = xRefPositionData;
            // Must be set before any min/max call, since both the span and the inverse scale
            // computation divide or multiply by it.
            NUM_XDIV = numXDivision;

            // One shared time parameter is reused for every label, so the min and max label calls
            // overwrite each other's value.
            _xMinMaxVal = FormatXMinMax();
          
            if (xRefPosMap != null)
            {                
                // Only debug assertions run here; a bad map is still stored and fails later as a
                // KeyNotFoundException in CalcXMinMax.
                CheckXRefPosMapping(xRefPosMap);
                _xRefPosMap = xRefPosMap;
            }
            else
            {
                // use default enum mapping
                _xRefPosMap = new Dictionary<int, int>(3);
                // Identity mapping: the instrument enum already uses 0, 1, 2 for left, center,
                // right.
                _xRefPosMap.Add(XREFPOS_LEFT, XREFPOS_LEFT);
                _xRefPosMap.Add(XREFPOS_CENTER, XREFPOS_CENTER);
                _xRefPosMap.Add(XREFPOS_RIGHT, XREFPOS_RIGHT);              
            }
        }
                   
        /// <summary>
        /// Get the X-Axis Minimum value based on the current values that this class operators on.
        /// </summary>
        /// <returns></returns>
        public double GetXAxisMin()
        {
            return GetXAxisMin(_xRefLevelData, _xScalePerDivData, _xRefPositionData, NUM_XDIV);
        }

        /// <summary>
        /// Get the X-Axis Minimum value based on the passed IDoubleParameter and IEnumerParameter arguments
        /// </summary>
        /// <param name="xRefLevelData"></param>
        /// <param name="xScalePerDivData"></param>
        /// <param name="xRefPositionData"></param>
        public double GetXAxisMin(IDoubleParameter xRefLevelData, IDoubleParameter xScalePerDivData, IEnumParameter xRefPositionData, int numXDivision)
        {
            double xMinMaxVal = CalcXMinMax(xRefLevelData.Value, xScalePerDivData.Value, (int)xRefPositionData.Value, numXDivision, false);
            return xMinMaxVal;
        }

        /// <summary>
        /// Get the current X-Axis Maximum value based on the current values that this class operators on.
        /// </summary>
        /// <returns></returns>
        public double GetXAxisMax()
        {
            return GetXAxisMax(_xRefLevelData, _xScalePerDivData, _xRefPositionData, NUM_XDIV);
        }
                
        /// <summary>
        /// Get the X-Axis Maximum value based on the passed IDoubleParameter and IEnumerParameter arguments
        /// </summary>
        /// <param name="xRefLevelData"></param>
        /// <param name="xScalePerDivData"></param>
        /// <param name="xRefPositionData"></param>
        public double GetXAxisMax(IDoubleParameter xRefLevelData, IDoubleParameter xScalePerDivData, IEnumParameter xRefPositionData, int numXDivision)
        {
            double xMinMaxVal = CalcXMinMax(xRefLevelData.Value, xScalePerDivData.Value, (int)xRefPositionData.Value, numXDivision, true);
            return xMinMaxVal;
        }

        /// <summary>
        /// Get the X-Axis Minimum value text that will be displayed to the user
        /// </summary>
        /// <returns></returns>
        public string GetXAxisMinLabel()
        {
            return GetXAxisMinLabel(_xRefLevelData, _xScalePerDivData, _xRefPositionData, NUM_XDIV);
        }

        /// <summary>
        /// Get the X-Axis Minimum value text that will be displayed to the user
        /// </summary>
        /// <param name="xRefLevelData"></param>
        /// <param name="xScalePerDivData"></param>
        /// <param name="xRefPositionData"></param>
        /// <returns></returns>
        public string GetXAxisMinLabel(IDoubleParameter xRefLevelData, IDoubleParameter xScalePerDivData, IEnumParameter xRefPositionData, int numXDivision)
        {            
            double xMinMaxVal = CalcXMinMax(xRefLevelData.Value, xScalePerDivData.Value, (int)xRefPositionData.Value, numXDivision, false);

            // Assigning the value refreshes FormattedValue, so the returned text reflects the time
            // format set in FormatXMinMax.
            _xMinMaxVal.Value = xMinMaxVal;
            return _xMinMaxVal.FormattedValue;
        }


        /// <summary>
        /// Get the X-Axis Maximum value text that will be displayed to the user
        /// </summary>
        /// <returns></returns>
        public string GetXAxisMaxLabel()
        {
            return GetXAxisMaxLabel(_xRefLevelData, _xScalePerDivData, _xRefPositionData, NUM_XDIV);
        }

        /// <summary>
        /// Get the X-Axis Maximum value text that will be displayed to the user
        /// </summary>
        /// <param name="xRefLevelData"></param>
        /// <param name="xScalePerDivData"></param>
        /// <param name="xRefPositionData"></param>
        public string GetXAxisMaxLabel(IDoubleParameter xRefLevelData, IDoubleParameter xScalePerDivData, IEnumParameter xRefPositionData, int numXDivision)
        {
            double xMinMaxVal = CalcXMinMax(xRefLevelData.Value, xScalePerDivData.Value, (int)xRefPositionData.Value, numXDivision, true);

            _xMinMaxVal.Value = xMinMaxVal;
            return _xMinMaxVal.FormattedValue;
        }

        /// <summary>
        /// Example: refLevel 0, scalePerDiv 1 ms, 10 divisions. Left gives 0 to 10 ms, center gives
        /// -5 to 5 ms, right gives -10 ms to 0.
        /// </summary>
        public double CalcXMinMax(double refLevel, double scalePerDiv, int xRefPos, int numXDivision, bool isMax)
        {
            double xStart;
            double xStop;
            double xVal;

            // Throws KeyNotFoundException if the instrument enum value has no entry in the map.
            int xRefPosEnum = _xRefPosMap[xRefPos];
            switch (xRefPosEnum)
            {
                case XREFPOS_LEFT:
                    {
                        xStart = refLevel;
                        xStop = refLevel + scalePerDiv * numXDivision;
                        break;
                    }
                case XREFPOS_CENTER:
                    {
                        // Divides by 2.0 so an odd division count still splits evenly, e.g. 21
                        // divisions give 10.5 on each side.
                        double half = numXDivision / 2.0;
                        xStart = refLevel - scalePerDiv * half;
                        xStop = refLevel + scalePerDiv * half;                
                        break;
                    }
                case XREFPOS_RIGHT:
                    {
                        xStart = refLevel - scalePerDiv * numXDivision;
                        xStop = refLevel;
                        break;
                    }
                default:
                    throw new Exception("No valid selection exists!");                    
            } // End Switch statement

            xVal = xStart;
            if (isMax)
            {
                xVal = xStop;
            }

            return xVal;
        }

        /// <summary>
        /// This is an exact inverse of CalcXMinMax.
        /// Given a new start and stop frequency in a GC measurement, determine and set 
        /// new values for the GC x-Axxis scale paremeters XRefLevel, XScalePerDiv, XRefPosition.
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="xStop"></param>
        /// <returns></returns>
        public void CalcXMinMaxFromXStartStop(double xStart, double xStop)
        {
            // Inverse of CalcXMinMax: the reference level is chosen by the current position, then
            // the scale is the span over the division count.
            int xRefPosEnum = _xRefPosMap[(int)_xRefPositionData.Value];
            switch (xRefPosEnum)
            {
                case XREFPOS_LEFT:
                    _xRefLevelData.Value = xStart;
                    break;
                case XREFPOS_CENTER:
                    _xRefLevelData.Value = ((xStop + xStart) / 2.0);
                    break;
                case XREFPOS_RIGHT:
                    _xRefLevelData.Value = xStop;
                    break;
                default:
                    // Just set it to left.. Otherwise, throw here
                    _xRefLevelData.Value = xStart;                    
                    break;
            }
            // Example: start 0, stop 10 ms, 10 divisions gives 1 ms per division. A stop below
            // start yields a negative scale.
            _xScalePerDivData.Value = (xStop - xStart) / NUM_XDIV;
        }

        /// <summary>
        /// Format min/max to a time display to avoid a user fomatting change and bringing it back as Hz or something else.
        /// </summary>
        /// <returns></returns>
        private ITimeParameter FormatXMinMax()
        {
            ITimeParameter mm = new TimeParameter();
            mm.Key = "xMinMaxVal";
            mm.Value = mm.DefaultValue = 0;
            mm.FormatString = "{0:A5}s";
            mm.DisplayName = "Meas Time";
            mm.FormattedValue = "0.0 s";
            return mm;
        }

        /// <summary>
        /// Ensures subclass passes a valid mapping of XAxisTimeDomain enum to the instrument specific
        /// enum type for xRefPosition.
        /// </summary>
        private void CheckXRefPosMapping(Dictionary<int, int> xRefPosMap)
        {
            // Perform 3 sanity checks to ensure valid mapping is being passed
            AssertUtil.DebugAssert("xRefPosMap needs to be count 3", xRefPosMap.Count == 3);
            // Checks values rather than keys, because keys are instrument enum values and values
            // are the internal position codes.
            AssertUtil.DebugAssert("xRefPosMap needs to include XREFPOS_LEFT", xRefPosMap.ContainsValue(XREFPOS_LEFT));
            AssertUtil.DebugAssert("xRefPosMap needs to include XREFPOS_CENTER", xRefPosMap.ContainsValue(XREFPOS_CENTER));
            AssertUtil.DebugAssert("xRefPosMap needs to include XREFPOS_RIGHT", xRefPosMap.ContainsValue(XREFPOS_RIGHT));            
        }
                          

    } // End class XAxisTimeDomain

} // End namespace Agilent.SA.Measurements
