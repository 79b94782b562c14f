// Stand-in for the engine's sweep: its settings and the amplitude corrections it applies.
namespace Agilent.SA.GPSA
{
    using Keysight.SA.Data;

    /// <summary>
    /// The sweep's settings and amplitude corrections.
    /// </summary>
    public class SweepControl
    {
        /// <summary>The settings of the last sweep.</summary>
        public SweepInputs Inputs { get; } = new SweepInputs();

        /// <summary>Amplitude corrections of the input.</summary>
        public IAmpcorHandler AmpcorHandler { get; set; }

        /// <summary>Amplitude corrections of the multiport adapter.</summary>
        public IMPAdapterAmpcorHandler MPAdapterAmpcorHandler { get; set; }
    }
}
