// Stand-in for the engine's amplitude correction of the multiport adapter.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// An amplitude correction: its points (X in Hz, Y in dB), null when it has none.
    /// </summary>
    public interface IMPAdapterAmpcor
    {
        /// <summary>The correction's points; null when it has none.</summary>
        ISpectrum Spectrum { get; }
    }
}
