// Stand-in for the host application's frequency-mask editor mode.
namespace Agilent.SA.Application.Controls
{
    /// <summary>
    /// Whether the frequency mask is edited on the graph or in the numeric table.
    /// </summary>
    public enum FmtGraphicalControl
    {
        Numerical,
        Graphical,
    }
}
