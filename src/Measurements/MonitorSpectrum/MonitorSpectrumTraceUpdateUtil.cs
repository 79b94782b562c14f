/*
 * Turns a measurement's data dictionary into per-trace display actions and detector annotation
 * text for the monitor spectrum view. UpdateResult reads the update, visibility and result arrays
 * by trace index. Through the caller's callbacks it decides whether each trace is shown, hidden,
 * redrawn as a single point or redrawn in full. GetTraceAnnotationLabel takes a trace's detector
 * from the dictionary's detector array and maps it to its display label.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.MonitorSpectrum
{
    public static class MonitorSpectrumTraceUpdateUtil
    {
        /// <summary>
        /// Update the visiblity/points/arrays of trace according to given dataDictionary.
        /// </summary>
        public static void UpdateResult(Action<int, bool> updateTraceVisiblity,
                                        Action<int> updateTraceWithOnePoint,
                                        Action<int> updateTrace,
                                        IDeltaTraceHolder[] traceHolder,
                                        IDataDictionary dataDictionary)
        {
            // All three arrays are indexed by trace number up to traceHolder.Length, so each must
            // hold at least as many entries as there are trace holders.
            IBooleanParameterArray updateResultArrayParamArray = dataDictionary.SafeGet<IBooleanParameterArray>(NameStrings.TraceUpdateArray);
            IBooleanParameterArray traceVisibleParamArray = dataDictionary.SafeGet<IBooleanParameterArray>(NameStrings.TraceVisibleArray);
            SAListParameterArray<float> resultTraceArray = dataDictionary.SafeGet<SAListParameterArray<float>>("ResultTraceArray");

            for (int traceNum = 0; traceNum < traceHolder.Length; traceNum++)
            {
                // A trace that is not flagged for update, or not visible, is skipped entirely: no
                // callback runs, so its visibility and data stay as they were.
                if (updateResultArrayParamArray[traceNum].Value && traceVisibleParamArray[traceNum].Value)
                {
                    // An empty result hides the trace. A non-empty one shows it even when it is
                    // too short to draw, and in that case the trace data is left unchanged.
                    if (resultTraceArray[traceNum].Value.Length != 0)
                    {
                        updateTraceVisiblity(traceNum, true);

                        // A one-point trace is measured against ValidNumberOfPoints instead of
                        // NumberOfPoints; e.g. NumberOfPoints 1 with ValidNumberOfPoints 3 needs
                        // at least 3 result values before updateTraceWithOnePoint runs.
                        if (traceHolder[traceNum].NumberOfPoints == 1)
                        {
                            if (resultTraceArray[traceNum].Value.Length >= traceHolder[traceNum].ValidNumberOfPoints)
                            {
                                updateTraceWithOnePoint(traceNum);
                            }
                        }
                        else
                        {
                            if (resultTraceArray[traceNum].Value.Length >= traceHolder[traceNum].NumberOfPoints)
                            {
                                updateTrace(traceNum);
                            }
                        }
                    }
                    else
                    {
                        updateTraceVisiblity(traceNum, false);
                    }
                }
            }
        }

        public static string GetTraceAnnotationLabel(int traceIndex, IDataDictionary dataDictionary)
        {
            var detectorParam = GetDetector(traceIndex, dataDictionary);

            // Positive maps to the peak annotation and Average to the average/RMS one. Any other
            // value falls through to the debug assertion and returns the parameter's own text.
            switch ((Types.Detector)detectorParam.Value)
            {
                case Types.Detector.Average:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorAverageRmsAnnot;
                case Types.Detector.Negative:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNegPeakAnnot;
                case Types.Detector.Normal:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNormalAnnot;
                case Types.Detector.Positive:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorPeakAnnot;
                case Types.Detector.Sample:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorSampleAnnot;
            }
            AssertUtil.DebugAssert("MonitorSpectrumTraceUpdateUtil", false, "Unexpected Detector Type: " + detectorParam, "");
            return detectorParam.ToString();
        }

        private static IEnumParameter GetDetector(int traceIndex, IDataDictionary dataDictionary)
        {
            var detectors = dataDictionary.SafeGet<IEnumParameterArray>(NameStrings.DetectorArray);
            // traceIndex is used directly as the array index, zero-based like the trace numbers in
            // UpdateResult.
            return detectors[traceIndex];
        }

    }
}
