namespace Agilent.SA.Types
{
    /// <summary>
    /// Kind of stored gram a spectrogram view shows; also the index of the gram's entries in the
    /// per-gram parameter arrays (zoom limits, display trace numbers).
    /// </summary>
    public enum StoredGramType
    {
        Spectrogram,
        Powergram,
        LimitedSpectrogram,
        LimitedPowergram,
    }
}
