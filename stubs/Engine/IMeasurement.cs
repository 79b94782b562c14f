// Stand-in for the host application's measurement interface.
namespace Agilent.SA.Application
{
    using Keysight.SA.Data;

    /// <summary>
    /// A measurement of the application: its state.
    /// </summary>
    public interface IMeasurement
    {
        /// <summary>The measurement's state.</summary>
        IDataDictionary DataDictionary { get; }
    }
}
