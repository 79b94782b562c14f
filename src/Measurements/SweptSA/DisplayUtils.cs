/*
 * Turns a detector, an average type and a trace math mode into short annotation text for a trace.
 * It first builds a resource key: "GpsaAnnot" plus the math mode name, a fixed key for each of the
 * three average types, or "GpsaAnnot" plus the detector name. It then looks that key up in the
 * display-name resources. Only when the lookup returns null does it fall back to fixed
 * abbreviations chosen by the detector.
 */
using System;
using System.Text;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.SweptSA
{
    public class DisplayUtils
    {
        public static String DetectorAnnotation(Detector det, AverageType aver, TraceMathMode math)
        {
            // The key stays "ERROR" when the detector is Average but the average type is none of
            // Log, Power or Voltage.
            String annot = "ERROR";

            // Any math mode other than None takes priority over the detector and average type.
            if (math != TraceMathMode.None)
            {
                annot = "GpsaAnnot" + math;
            }
            else if (det == Detector.Average)
            {                
                if (aver == AverageType.Log)
                {
                    annot = "GpsaAnnotLogAverage";
                }
                else if(aver == AverageType.Power)
                {
                    annot = "GpsaAnnotPowAverage";
                }
                else if (aver == AverageType.Voltage)
                {
                    annot = "GpsaAnnotVoltAverage";
                }
            }
            else
            {
                // For example, PosPeak gives the key "GpsaAnnotPosPeak".
                annot = "GpsaAnnot" + det.ToString();
            }

            String result = Agilent.SA.Application.ResourceCatalog.EnumDisplayNames.ResourceManager.GetString(annot);
            if (result != null)
            {
                return result;
            }
            
            // This fallback looks only at the detector, so a missing math-mode resource still
            // yields the detector's abbreviation. A detector not listed below leaves result null,
            // and null is returned.
            switch (det)
            {
                case Detector.Average:  // don't use Average anymore, now use Power, Voltage, Log
                    // Every average type other than Log and Power, Voltage included, falls through
                    // to "VAVG".
                    if (aver == AverageType.Log)
                    {
                        result = "LG AVG";
                    }
                    else if (aver == AverageType.Power)
                    {
                        result = "RMS";
                    }
                    else
                    {
                        result = "VAVG";
                    }
                    break;
                case Detector.EMINegPeak:
                    result = "EMI AVG";
                    break;
                case Detector.RMSAvg:
                    result = "RMS AVG";
                    break;
                case Detector.PosPeak:
                    result = "PEAK";
                    break;
                case Detector.NegPeak:
                    result = "NPEAK";
                    break;
                case Detector.EMIPosPeak:
                    result = "QPEAK";
                    break;
                case Detector.Normal:
                    result = "NORM";
                    break;
                case Detector.Sample:
                    result = "SAMP";
                    break;
            }
            return result;
        }

    }
}
