// Plain stand-in for the instrument's LO mapping record: the readback texts of the phase noise
// optimisation choices.
namespace Keysight.SA.Data
{
    /// <summary>
    /// Readbacks of the LO phase noise settings.
    /// </summary>
    public interface ILoMapping
    {
        /// <summary>Readback of the narrow (close-in) optimisation; empty when none.</summary>
        string NarrowReadback { get; }

        /// <summary>Readback of the wide optimisation; empty when none.</summary>
        string WideReadback { get; }

        /// <summary>Readback of fast tuning; empty when none.</summary>
        string FastTuningReadback { get; }
    }
}
