// Stand-in for the engine's band function result.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// A band function result the engine writes.
    /// </summary>
    public class BandFunction : IBandFunction
    {
        /// <inheritdoc/>
        public double Result { get; set; } = double.NaN;

        /// <inheritdoc/>
        public object TraceData { get; set; }
    }
}
