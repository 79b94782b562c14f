using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.ApplicationState;
using Agilent.SA.Measurements;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    public class SoftPanelInfoUtils
    {
        public static void InvokeImmediateAction(IDataDictionary dictionary, string key)
        {
            ImmediateAction imd = dictionary.SafeGet<ImmediateAction>(key);
            // SafeGet's result is used without a null check, so the key must name an existing
            // ImmediateAction.
            if (imd.CallbackDelegate != null)
            {
                imd.CallbackDelegate.DynamicInvoke();
            }
        }

        public static void InvokeImmediateAction(IDataDictionary dictionary, string key, object[] args)
        {
            ImmediateAction imd = dictionary.SafeGet<ImmediateAction>(key);
            if (imd.CallbackDelegate != null)
            {
                imd.CallbackDelegate.DynamicInvoke(args);
            }
        }

        /// <summary>
        /// Get phase noise narrow readback string
        /// </summary>
        /// <param name="loMap">phase noise record</param>
        /// <returns>phase noise narrow readback string</returns>
        public static string GetNarrowReadBack(ILoMapping loMap)
        {
            return GetPhNoiseOptOffsetFreq(loMap.NarrowReadback, true);
        }

        /// <summary>
        /// Get phase noise wide readback string
        /// </summary>
        /// <param name="loMap">phase noise record</param>
        /// <returns>phase noise wide readback string</returns>
        public static string GetWideReadBack(ILoMapping loMap)
        {
            return GetPhNoiseOptOffsetFreq(loMap.WideReadback, true);
        }

        /// <summary>
        /// Get phase noise fast tune readback string
        /// </summary>
        /// <param name="loMap">phase noise record</param>
        /// <returns>phase noise readback string</returns>
        public static string GetFastTuneReadBack(ILoMapping loMap)
        {
            return GetPhNoiseOptOffsetFreq(loMap.FastTuningReadback, false);
        }

        /// <summary>
        /// An empty or null readback gives an empty string instead of empty brackets; for example
        /// "x" with the offset gives "[&lt;offset text&gt; x]".
        /// </summary>
        private static string GetPhNoiseOptOffsetFreq(string readbackValue, bool isOffsetIncluded)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(readbackValue))
            {
                sb.Append("[");
                if (isOffsetIncluded)
                {
                    sb.Append(SoftpanelResources.Methods.OffsetReadback()).Append(" ");
                }
                sb.Append(readbackValue).Append("]");
            }
            return sb.ToString();
        }
    }
}
