// Plain stand-in for the host's attenuation parameter factory: it re-adjusts the mechanical
// attenuation of a measurement so that the reference level reaches the first mixer at no more than
// the mixer's clip level.
namespace Agilent.SA.InstInterfaces
{
    using System;
    using Agilent.SA.Application;
    using Keysight.SA.Data;

    /// <summary>
    /// Sets attenuation parameters of a measurement.
    /// </summary>
    public static class AttenParamFactory
    {
        private const double MaxMixerLevel = -10.0;
        private const double AttenStep = 2.0;
        private const double MaxAtten = 70.0;

        /// <summary>
        /// Sets "Mechanical Atten" to the least attenuation, in 2 dB steps from 0 to 70 dB, that
        /// brings "ReferenceLevel" down to the -10 dBm mixer level.
        /// </summary>
        public static void DoAdjustAttenForMinClip(IMeasurement measurement)
        {
            IDataDictionary state = measurement.DataDictionary;
            IAmplitudeParameter refLevel = state.SafeGet<IAmplitudeParameter>("ReferenceLevel");
            IRelativeAmplitudeParameter mechAtten = state.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten");
            double atten = Math.Ceiling((refLevel.Value - MaxMixerLevel) / AttenStep) * AttenStep;
            mechAtten.Value = Math.Max(0.0, Math.Min(MaxAtten, atten));
        }
    }
}
