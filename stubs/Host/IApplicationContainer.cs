// Plain stand-in for the host's application container, handed out by InstrumentServiceProvider.
namespace Agilent.SA.Application
{
    /// <summary>
    /// Holds the host's applications.
    /// </summary>
    public interface IApplicationContainer
    {
        /// <summary>The application in front; an <see cref="IApplication"/> for a measurement application.</summary>
        object CurrentApplication { get; }
    }
}
