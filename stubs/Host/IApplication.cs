// Plain stand-in for the host's measurement application: its current measurement and that
// measurement's state.
namespace Agilent.SA.Application
{
    using Keysight.SA.Data;

    /// <summary>
    /// A measurement application of the host.
    /// </summary>
    public interface IApplication
    {
        /// <summary>The measurement running now.</summary>
        IMeasurement CurrentMeasurement { get; }

        /// <summary>The state of the current measurement.</summary>
        IDataDictionary DataDictionary { get; }
    }
}
