namespace Agilent.SA.GPSA.Deps
{
    using Agilent.SA.Types;
    using Keysight.SA.Data;

    /// <summary>
    /// Questions about the measurement state that the bandwidth annotation asks.
    /// </summary>
    public static class StateHelpers
    {
        /// <summary>Detectors whose result depends on the video bandwidth.</summary>
        public static readonly Detector[] VbwBasedDetectors = { Detector.Normal, Detector.PosPeak, Detector.NegPeak, Detector.Sample };

        /// <summary>Detectors that average or weight the signal, so the VBW filter is bypassed.</summary>
        public static readonly Detector[] EmiOrAverageDetectors = { Detector.Average, Detector.RMSAvg, Detector.EMIPosPeak, Detector.EMINegPeak };

        /// <summary>
        /// True when a trace that is updating uses one of the detectors.
        /// </summary>
        public static bool IsDetectorActive(IDataDictionary state, Detector[] detectors)
        {
            IEnumParameterArray detector = state.SafeGet<IEnumParameterArray>("Detector");
            IBooleanParameterArray update = state.SafeGet<IBooleanParameterArray>("Trace Update");
            if (detector == null)
            {
                return false;
            }
            for (int i = 0; i < detector.Size; i++)
            {
                if ((update == null || update[i].Value) && System.Array.IndexOf(detectors, (Detector)detector[i].Value) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
