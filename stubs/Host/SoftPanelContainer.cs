// Plain stand-in for the host's soft panel container, which a panel utility is handed and keeps.
namespace Agilent.SA.Application
{
    /// <summary>
    /// Holds the soft panels of a measurement.
    /// </summary>
    public class SoftPanelContainer
    {
    }
}
