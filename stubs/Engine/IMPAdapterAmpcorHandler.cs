// Stand-in for the engine's set of multiport adapter amplitude corrections.
namespace Keysight.SA.Data
{
    using Agilent.SA.GPSA;

    /// <summary>
    /// The amplitude corrections of the multiport adapter, by index from 0.
    /// </summary>
    public interface IMPAdapterAmpcorHandler
    {
        /// <summary>A correction, from 0.</summary>
        IMPAdapterAmpcor this[int index] { get; }
    }
}
