// Stands in for the ACP measurement of the instrument; only its number of traces.
namespace Agilent.SA.Measurements.Acpr
{
    /// <summary>
    /// The ACP measurement.
    /// </summary>
    public class AcprMeasurement
    {
        /// <summary>Number of traces the measurement draws.</summary>
        public const int TRACE_NUM = 3;
    }
}
