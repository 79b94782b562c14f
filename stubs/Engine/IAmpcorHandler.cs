// Stand-in for the engine's set of amplitude corrections.
namespace Keysight.SA.Data
{
    using Agilent.SA.GPSA;

    /// <summary>
    /// The amplitude corrections of the input, by index from 0.
    /// </summary>
    public interface IAmpcorHandler
    {
        /// <summary>A correction, from 0.</summary>
        Ampcor this[int index] { get; }
    }
}
