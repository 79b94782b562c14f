// Plain stand-in for the host application's measurement interface: a measurement and its state.
namespace Agilent.SA.Application
{
    using Keysight.SA.Data;

    /// <summary>
    /// A measurement of the host application.
    /// </summary>
    public interface IMeasurement
    {
        /// <summary>The measurement's state.</summary>
        IDataDictionary DataDictionary { get; }
    }
}
