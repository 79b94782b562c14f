/*
 * Maps each of the six detectors listed below to the short annotation text shown for it on the EMI
 * frequency scan display. Any other detector value gives "Unknown".
 */
using Agilent.SA.Types;

namespace Xsa.Presentation.Emi.FrequencyScan
{
    public class EmiDisplayUtils
    {
        public static string GetDetectorAnnot(Detector det)
        {
            switch (det)
            {
                case Detector.CISPR_AVG: return "AVG";
                case Detector.EMI_AVG: return "EMI AVG";
                case Detector.POWER_AVG: return "RMS AVG";
                case Detector.POS_PEAK: return "PEAK";
                case Detector.NORM_PEAK: return "NPEAK";
                case Detector.QUASI_PK: return "QPEAK";
                default: return "Unknown";
            }
        }
    }
}
