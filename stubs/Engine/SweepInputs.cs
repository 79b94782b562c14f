// Stand-in for the engine's record of the settings the last sweep ran with.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The X axis of the last sweep.
    /// </summary>
    public class SweepInputs
    {
        /// <summary>Center frequency in Hz.</summary>
        public double CenterFrequency { get; set; }

        /// <summary>Span in Hz; 0 is zero span.</summary>
        public double Span { get; set; }

        /// <summary>Sweep time in s.</summary>
        public double SweepTime { get; set; }
    }
}
