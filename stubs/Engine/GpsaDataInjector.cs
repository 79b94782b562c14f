// Stand-in for the host's data injector, which tells displays whether spectrogram markers apply.
namespace Agilent.SA.GPSA
{
    using Keysight.SA.Data;

    /// <summary>
    /// Tells a display whether it shows the markers of a spectrogram.
    /// </summary>
    public class GpsaDataInjector
    {
        /// <summary>
        /// True when the spectrogram result is on and the display is not the swept graph itself
        /// (which the swept result data names "m_gpsaDisplay").
        /// </summary>
        public bool DoSpectrogramMarkers(IDataDictionary state, string displayName)
        {
            IBooleanParameter spectrogram = state.SafeGet<IBooleanParameter>("SpectrogramResultState");
            return spectrogram != null && spectrogram.Value && displayName != "m_gpsaDisplay";
        }
    }
}
