// Stand-in for the engine's band function result.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The result of a marker's band function.
    /// </summary>
    public interface IBandFunction
    {
        /// <summary>The result, in dBm (dBm/Hz for a density).</summary>
        double Result { get; }

        /// <summary>The trace the function read (an ISpectrum).</summary>
        object TraceData { get; }
    }
}
