/*
 * Maps the amplitude unit onto the display's Y-unit conversion and builds the text of a marker's Y
 * readout. YDisplayUnit.Update sets CurrentUnit, and MarkerYFormat.Update reads CurrentUnit back,
 * so the unit should be updated first for the readout to match. MarkerYFormat.Update reads the
 * marker's mode, function, Y value, reference and the average state from the dictionary by key. It
 * rewrites the marker's FormatString, then fills mkrYRes with either a raw value plus a FormatType
 * or a ready-made string. For some units, FormattedMarkerValue produces that string through a
 * shared static converter.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Graph;
using Agilent.SA.GPSA;
using Agilent.SA.Spectrum;
using Agilent.SA.Types;
using Agilent.FrameworkCore;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    public class YDisplayUnit
    {
        /// <summary>
        /// Each handled amplitude unit maps to one YUnitType. Unknown, or any value not listed,
        /// leaves CurrentUnit as it was.
        /// </summary>
        public static void Update(GPSADisplay display, IAmplitudeUnitParameter unit)
        {
            switch (unit.Value)
            {
                case AntennaAmplitudeUnit.dBm:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBm;
                    break;
                case AntennaAmplitudeUnit.dB:
                    display.YUnitConversion.CurrentUnit = YUnitType.dB;
                    break;
                case AntennaAmplitudeUnit.dBmV:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBmV;
                    break;
                case AntennaAmplitudeUnit.dBuV:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBuV;
                    break;
                case AntennaAmplitudeUnit.Watts:
                    display.YUnitConversion.CurrentUnit = YUnitType.Watts;
                    break;
                case AntennaAmplitudeUnit.Vpeak:
                    display.YUnitConversion.CurrentUnit = YUnitType.Volts;
                    break;
                case AntennaAmplitudeUnit.V_m:
                    display.YUnitConversion.CurrentUnit = YUnitType.VperSqrRoothm;
                    break;
                case AntennaAmplitudeUnit.Vrms:
                    display.YUnitConversion.CurrentUnit = YUnitType.VoltsRms;
                    break;
                case AntennaAmplitudeUnit.dBV:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBVoltPeak;
                    break;
                case AntennaAmplitudeUnit.dBVrms:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBVoltRmsConvert;
                    break;
                case AntennaAmplitudeUnit.dBpW:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBpW;
                    break;
                case AntennaAmplitudeUnit.Amps:
                    display.YUnitConversion.CurrentUnit = YUnitType.AmpsPeak;
                    break;
                case AntennaAmplitudeUnit.dBA:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBCurrentPeak;
                    break;
                case AntennaAmplitudeUnit.dBuA:
                    display.YUnitConversion.CurrentUnit = YUnitType.dBuhA;
                    break;
                case AntennaAmplitudeUnit.Arms:
                    display.YUnitConversion.CurrentUnit = YUnitType.RMSAmpere;
                    break;
                case AntennaAmplitudeUnit.Unknown:
                    break;
            }
        }
    }

    public class MarkerYFormat
    {
        /// <summary>
        /// Uses the dictionary's MarkerY array and shows band units.
        /// </summary>
        public static void Update(ResultDisplay mkrYRes, GPSADisplay display, IDataDictionary data, int mrkIndex, bool WithName)
        {
            Update(mkrYRes, display, data, mrkIndex, WithName, null, true); 
        }
 	
    public static void Update(ResultDisplay mkrYRes, GPSADisplay display, IDataDictionary data, int mrkIndex, bool WithName, IMarkerYParameterArray mkrYParam, bool showBandUnits)
        {
            // A null dictionary returns before mkrYRes is touched.
            if (data == null)
            {
                return;
            }

            IEnumParameterArray m_Modes = data.SafeGet<IEnumParameterArray>("MarkerMode");
            IEnumParameterArray m_Functions = data.SafeGet<IEnumParameterArray>("MarkerFunction");
            
            // A caller-supplied Y array takes the place of the dictionary's MarkerY entry; null
            // falls back to it.
            IMarkerYParameterArray m_YValues;
            if (mkrYParam == null)
            {
                m_YValues = data.SafeGet<IMarkerYParameterArray>("MarkerY");
            }
            else
            {
                m_YValues = mkrYParam;
            }

            IIntParameterArray m_RefTraces = data.SafeGet<IIntParameterArray>("MarkerRef");
            IBooleanParameter markerAvgState = data.SafeGet<IBooleanParameter>("Average State");
            ISwitchableParameterArray markerYCounts = data.SafeGet<ISwitchableParameterArray>("MarkerYContainer");

            // An Off marker returns here, so mkrYRes keeps whatever it held before.
            MarkerMode mode = (MarkerMode)m_Modes[mrkIndex].Value;
            if (mode == MarkerMode.Off)
            {
                return;
            }

            // Only marker 0 consults MarkerYContainer. Active index 1 shows the container's
            // formatted value as is, and 2 appends "%". A higher index turns external format on
            // without setting a new string. Each of these returns before any unit or format setup
            // below.
            if ((mrkIndex == 0) && (markerYCounts[0].ActiveParameterIndex > 0))
            {
                mkrYRes.Result.UseExternalFormat = true;

                if (markerYCounts[0].ActiveParameterIndex == 1)
                {
                    mkrYRes.Result.FormatedString = markerYCounts[0].ActiveParameter.FormattedValue;
                }
                else if (markerYCounts[0].ActiveParameterIndex == 2)
                {
                    mkrYRes.Result.FormatedString = markerYCounts[0].ActiveParameter.FormattedValue + "%";
                }
                return;
            }

            mkrYRes.YUnitConvert = display.YUnitConversion;

            display.TransferBFMode(mkrYRes.SelectMarkerText, (BandFunctionMode)m_Functions[mrkIndex].Value);
            // MarkerRef is one-based. For example, a reference of 3 reads the function at index 2
            // for the second line.
            int refTraceIndex = m_RefTraces[mrkIndex].Value - 1;
            display.TransferBFMode(mkrYRes.SecondLineRef, (BandFunctionMode)m_Functions[refTraceIndex].Value);

            mkrYRes.IsDelta = ((MarkerMode)m_Modes[mrkIndex].Value == MarkerMode.Delta);

            mkrYRes.SelectMarkerText.UnitType = display.YUnitConversion.CurrentUnit;

            // UnitType must be set first, since the unit text used below comes from
            // SelectMarkerText.
            mkrYRes.SetYUnit(showBandUnits);   // band units

            // Linear units use 4 digits, or 6 while averaging. Log units use 2, or 3 while
            // averaging. With averaging on and dBm selected, the log branch gives "{0:F3} "
            // followed by the unit text.
            int yDigits = 4;
            if (display.IsYLinUnit())
            {

                if (mkrYRes.SelectMarkerText.UnitType != YUnitType.Unknown)
                {  
                    yDigits = markerAvgState.Value ? 6 : 4;
                    // The linear format has no space before the unit and is written even when the
                    // value is NaN. The log format below is written only for a non-NaN value.
                    m_YValues[mrkIndex].FormatString = "{0:A" + yDigits.ToString() + "}" + mkrYRes.SelectMarkerText.Unit;
                }
            }
            else
            {
                if (!double.IsNaN(m_YValues[mrkIndex].Value))
                {
                    if (!markerAvgState.Value)
                    {
                        yDigits = 2;
                    }
                    else
                    {
                        yDigits = 3;
                    }

                    if (mkrYRes.SelectMarkerText.UnitType != YUnitType.Unknown)
                    {
                        m_YValues[mrkIndex].FormatString = "{0:F" + yDigits.ToString() + "} " + mkrYRes.SelectMarkerText.Unit;
                    }
                }
            }
            
            // F3 stays in effect unless a delta marker in log units overrides it with yDigits.
            mkrYRes.Result.FormatType = "F3";

            // A NaN or infinite value shows dashes. The delta or unknown-unit branch below turns
            // external format off again and shows the raw value instead; the known-unit branch
            // keeps the dashes.
            if (Double.IsNaN(m_YValues[mrkIndex].Value) || Double.IsInfinity(m_YValues[mrkIndex].Value) )
            { 
                 mkrYRes.Result.UseExternalFormat = true ;
                 mkrYRes.Result.FormatedString = "--- " + mkrYRes.Result.Unit ;
            }


            // Delta markers and unknown units take the raw value and FormatType path. A linear
            // delta keeps F3.
            if ( mkrYRes.IsDelta || mkrYRes.SelectMarkerText.UnitType == YUnitType.Unknown )
            {
              mkrYRes.Result.UseExternalFormat = false ;
              mkrYRes.Result.Value = m_YValues[mrkIndex].Value ;

              if (mkrYRes.IsDelta)
              {
                 if (!display.IsYLinUnit())
                 {
                    mkrYRes.Result.FormatType = "F" + yDigits.ToString() ;
                 }
              }
            }
            else if (!Double.IsNaN(m_YValues[mrkIndex].Value) && !Double.IsInfinity(m_YValues[mrkIndex].Value))
            {
                mkrYRes.Result.UseExternalFormat = true;

                // should work in both the markeroverlay and the markertable

                if (WithName)
                {
                    mkrYRes.Result.FormatedString = mkrYRes.Result.Name + " ";
                }
                else
                {
                    mkrYRes.Result.FormatedString = "";
                }
              
                BandFunctionMode mkrYFunc = (BandFunctionMode)m_Functions[mrkIndex].Value;

                // No band function, band power and inverse functions never get a per-hertz
                // suffix.
                switch (mkrYFunc)
                {
                    case BandFunctionMode.Off:
                    case BandFunctionMode.BPower:
                    case BandFunctionMode.Inverse:
                      break;

                    default:
                        // With band units on, dB, Watts, dBm and dBpW get "/Hz" and all other
                        // units get "/√Hz". Returning here keeps the value from being appended a
                        // second time at the end.
                        if (showBandUnits)
                        {
                            if (display.YUnitConversion.CurrentUnit == YUnitType.dB || 
                                display.YUnitConversion.CurrentUnit == YUnitType.Watts || 
                                display.YUnitConversion.CurrentUnit == YUnitType.dBm ||
                                display.YUnitConversion.CurrentUnit == YUnitType.dBpW)
                            {
                                mkrYRes.Result.FormatedString += FormattedMarkerValue(m_YValues[mrkIndex]) + "/Hz";
                            }
                            else
                            {
                                mkrYRes.Result.FormatedString += FormattedMarkerValue(m_YValues[mrkIndex]) + "/√Hz";
                            }

                            return;
                        }                       
                        break;
                }

                // This is reached for Off, BPower and Inverse functions, or when band units are
                // off.
                mkrYRes.Result.FormatedString += FormattedMarkerValue(m_YValues[mrkIndex]);
            }
        }

        /// <summary>
        /// One converter is created on first use and reused by every call. Each call overwrites its
        /// unit, format, impedance and value before reading it.
        /// </summary>
        static Keysight.SA.Data.IAmplitudeParameter s_converter;
        public static string FormattedMarkerValue(IMarkerYParameter markerParm)
        {
            string retVal;
            IAmplitudeUnitParameter amplitudeUnitParameter = markerParm.AmplitudeUnit;
            AntennaAmplitudeUnit unit = amplitudeUnitParameter.Value;

            // Vpeak, V_m, Vrms, dBpW and Watts values are formatted by the converter, using the
            // marker's unit, FormatString and impedance. Every other unit uses the marker's own
            // FormattedValue.
            switch (unit)
            {
                case AntennaAmplitudeUnit.Vpeak:
                case AntennaAmplitudeUnit.V_m:
                case AntennaAmplitudeUnit.Vrms:
                case AntennaAmplitudeUnit.dBpW:
                case AntennaAmplitudeUnit.Watts:
                    if (s_converter == null)
                    {
                        s_converter = new AmplitudeParameter();
                        s_converter.NanAllowed = true;
                    }
                    s_converter.AmplitudeUnit = markerParm.AmplitudeUnit;
                    s_converter.FormatString = markerParm.FormatString;
                    s_converter.Impedance = markerParm.Impedance;
                    // The value is set after the unit, format and impedance, and FormattedValue is
                    // read only after all four are in place.
                    s_converter.Value = markerParm.Value;
                    retVal = s_converter.FormattedValue;
                    break;
                default:
                    retVal = markerParm.FormattedValue;
                    break;
            }
            return retVal;
        }
    }
}
