/*
 * Sends result traces to the display through a caller-supplied callback, and picks the trace
 * annotation label for the current detector. Traces are sent only when the ACP method is
 * FftBinned, FftExact or Intermediate and traceResults is not null. Each trace index up to
 * AcprMeasurement.TRACE_NUM must also be marked both updated and visible. Point counts are checked
 * against the stored "ResultTraceArray" before the callback gets the index, total points, valid
 * points and the whole array.
 */
using System;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Types;
using Agilent.SA.MAC;

namespace Agilent.SA.Measurements.Acpr
{
  public static class AcpTraceUpdateUtil
  {
    /// <summary>
    /// traceResults and both flag arrays are indexed up to TRACE_NUM, so each needs at least that
    /// many entries.
    /// </summary>
    public static void UpdateTraceIfNeeded(IDataDictionary dataDictionary, IXYPairResultTraceHolder[] traceResults, IAcpResultsHolder acpResultsHolder, Action<int, int, int, SAListParameterArray<Single>> updateAction)
    {
      // update trace if method is FFT or FFT+RBW
      IEnumParameter acpMeasMethodParam = dataDictionary.SafeGet<IEnumParameter>("AcpMeasurementMethod");
      AclrEnum.MeasurementMethod acpMeasMethod = (AclrEnum.MeasurementMethod)acpMeasMethodParam.Value;
      bool isTraceNeeded = (acpMeasMethod == AclrEnum.MeasurementMethod.FftBinned || acpMeasMethod == AclrEnum.MeasurementMethod.FftExact || acpMeasMethod == AclrEnum.MeasurementMethod.Intermediate);

      if (traceResults != null)
      {
        if (isTraceNeeded)
        {
          SAListParameterArray<Single> resultTraceArray = dataDictionary.SafeGet<SAListParameterArray<Single>>("ResultTraceArray");
          IBooleanParameterArray traceUpdateParamArray = dataDictionary.SafeGet<IBooleanParameterArray>(AcprNameStrings.TraceUpdateArray);
          IBooleanParameterArray traceVisibleParamArray = dataDictionary.SafeGet<IBooleanParameterArray>(AcprNameStrings.TraceVisibleArray);

          for (int index = 0; index < AcprMeasurement.TRACE_NUM; index++)
          {
            // Both the update flag and the visible flag must be set; a hidden trace is skipped
            // even if it has new data.
            if (traceUpdateParamArray[index].Value && traceVisibleParamArray[index].Value)
            {
              int numberOfPoints = traceResults[index].NumberOfPoints;
              int validNumberOfPoints = traceResults[index].ValidNumberOfPoints;
              if (numberOfPoints > 0 && validNumberOfPoints > 0)
              {
                // Valid points must not exceed total points, and the stored trace must hold at
                // least numberOfPoints; otherwise a debug assertion fires, that trace is skipped
                // and the loop goes on.
                if ((numberOfPoints < validNumberOfPoints || resultTraceArray[index].Value.Length < numberOfPoints))
                {
                  AssertUtil.DebugAssert("AcpGraphResult", false, "numberOfPoints, validNumberOfPoints and trace length are inconsistent.");
                }
                else
                {
                  updateAction(index, numberOfPoints, validNumberOfPoints, resultTraceArray);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Maps the "Detector" parameter to its annotation text; an unlisted detector fails a debug
    /// assertion and falls back to the enum name.
    /// </summary>
    public static string GetTraceAnnotationLabel(IDataDictionary dataDictionary)
    {
        IEnumParameter detectorParam = dataDictionary.SafeGet<IEnumParameter>("Detector");
        Detector detector = (Detector)detectorParam.Value;
        switch (detector)
        {
            case Types.Detector.Rms:
                return EnumDisplayNames.DetectorAverageRmsAnnot;
            case Types.Detector.NegativePeak:
                return EnumDisplayNames.DetectorNegPeakAnnot;
            case Types.Detector.Normal:
                 return EnumDisplayNames.DetectorNormalAnnot;
            case Types.Detector.Peak:
                 return EnumDisplayNames.DetectorPeakAnnot;
            case Types.Detector.Sample:
                return EnumDisplayNames.DetectorSampleAnnot;
            default :
                AssertUtil.DebugAssert("AcpTraceUpdateUtil", false,"Unexpected Detector Type: " + detectorParam);
                return detector.ToString();
        }

    }
  }
}
