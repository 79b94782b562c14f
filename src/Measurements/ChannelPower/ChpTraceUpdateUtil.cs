namespace Agilent.SA.Measurements.ChannelPower
{
    using System;
    using Agilent.SA.Application.ResourceCatalog;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;
    using Keysight.SA.Data;
    using TraceDetector = Agilent.SA.Types.Detector; // Use alias to avoid clash from Measurement.Term..'Detector'

    /// <summary>ChpTraceUpdateUtility method implementation for specific ChpModeOptions</summary>
    public static class ChpTraceUpdateUtil
    {
        /// <summary>Updates the spectrum trace and, if limits are enabled, the limit line.</summary>
        /// <param name="updateSpectrumTraceData">Updates the SpectrumTrace data.</param>
        /// <param name="updateLimitLine">Updates limit line if enabled.</param>
        /// <param name="data"> Provides access to the spectrum trace data necessary for calculations.</param>
        public static void UpdateTraceUtil(Action updateSpectrumTraceData, Action updateLimitLine, IDataDictionary data)
        {
            // Limit state doesn't affect spectrum trace, always call UpdateSpectrumTraceData
            // which checks other trace parameters and triggers UpdateNotify if trace ready.
            updateSpectrumTraceData();

            // Both parameters are read after the spectrum update so the limit check sees the state
            // current at that point.
            IBooleanParameter limitState = data.SafeGet<IBooleanParameter>("Limit State");
            SAListParameterArray<float> resultTraceArray = data.SafeGet<SAListParameterArray<float>>("ResultTraceArray");

            // With limits off the limit line is never refreshed, even when result data exists.
            if (limitState.Value)
            {
                // Update the limit line only if the result data has been updated.
                if (resultTraceArray[1].Value != null)
                {
                    updateLimitLine();
                }
            }
        }

        /// <summary>
        /// Returns the short on-screen detector label for the measurement's current Detector
        /// parameter.
        /// </summary>
        public static string GetTraceAnnotationLabel(IDataDictionary dataDictionary)
        {
            var measDetectorParam = dataDictionary.SafeGet<IEnumParameter>("Detector");
            // The boxed value is unboxed as a TraceDetector; this relies on both enums sharing
            // underlying values.
            TraceDetector detType = (TraceDetector)measDetectorParam.Value;
            switch (detType)
            {
                case TraceDetector.AverageRms:
                    return EnumDisplayNames.DetectorAverageRmsAnnot;
                
                case TraceDetector.NegativePeak:
                    return EnumDisplayNames.DetectorNegPeakAnnot;
                
                case TraceDetector.Normal:
                    return EnumDisplayNames.DetectorNormalAnnot;
                
                case TraceDetector.Peak:
                    return EnumDisplayNames.DetectorPeakAnnot;
                
                case TraceDetector.Sample:
                    // if more detectors are added in the future, they are not expected to 
                    // support Annotation, fall through to assert if that happens.
                    return EnumDisplayNames.DetectorSampleAnnot;
                
                default:
                    // Unknown detectors assert only in debug builds; release builds fall back to
                    // the enum member name so a label is still shown.
                    AssertUtil.DebugAssert("ChpTraceUpdateUtil", false, "Unexpected Detector Type: " + measDetectorParam);
                    return detType.ToString();
            }
        }
    }
}
