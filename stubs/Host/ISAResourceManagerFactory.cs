// Plain stand-in for the host application's resource-manager factory: hands out the message
// tables of the application's parts by name.
namespace Agilent.SA.InstInterfaces
{
    /// <summary>
    /// Gives the resource manager of a part of the application.
    /// </summary>
    public interface ISAResourceManagerFactory
    {
        /// <summary>The resource manager of the named part, such as "BaseInstrument".</summary>
        ISAResourceManager GetResourceManager(string name);
    }
}
