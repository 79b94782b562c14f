/*
 * Turns the current detector setting in a data dictionary into the localized label shown with a
 * trace's peak annotation.
 */
using System;
using System.Windows.Forms;
using Keysight.Ccl.Api.Toolkit.Core;
using Keysight.Ccl.Api.Toolkit;
using Keysight.SA.Data;
using Keysight.SA.Signals;
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstDatamodel;
using Agilent.SA.Panel;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Agilent.SA.Vsa.CommonUI;
using Agilent.SA.Vsa.CommonUIInterfaces;
using FrameworkApp = Agilent.SA.Application;
using ResourceCatalog = Agilent.SA.Application.ResourceCatalog;

namespace Agilent.SA.Measurements.OccupiedBW
{
    public static class ObwTraceUpdateUtil
    {
        /// <summary>
        /// Given the Detector parameter, returns the appropriate label for the peaks
        /// annotation of the peak on the display.
        /// </summary>
        public static string GetTraceAnnotationLabel(IDataDictionary dataDictionary)
        {
            // The "Detector" parameter is looked up by name on each call, and its value is cast to
            // the Detector enum for the switch.
            IEnumParameter detector = dataDictionary.SafeGet<IEnumParameter>("Detector");

            switch ((Detector)detector.Value)
            {
                case Detector.Average:
                    return ResourceCatalog.EnumDisplayNames.DetectorAverageRmsAnnot;
                case Detector.Negative_Peak:
                    return ResourceCatalog.EnumDisplayNames.DetectorNegPeakAnnot;
                case Detector.Normal:
                    return ResourceCatalog.EnumDisplayNames.DetectorNormalAnnot;
                case Detector.Positive_Peak:
                    return ResourceCatalog.EnumDisplayNames.DetectorPeakAnnot;
                case Detector.Sample:
                    return ResourceCatalog.EnumDisplayNames.DetectorSampleAnnot;
                // Any other detector value raises a debug assertion and then falls back to the
                // enum's own name, so a label string is still returned.
                default:
                    AssertUtil.DebugAssert("AcpTraceUpdateUtil", false, "Unexpected Detector Type: " + detector);
                    return ((Detector)detector.Value).ToString();
            }
        }



    }

}
