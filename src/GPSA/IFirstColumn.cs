/*
 * Lets a column's background and foreground colors be read and set.
 */
using System.Drawing;

namespace Agilent.SA.GPSA
{
    public interface IFirstColumn
    {
        Color BackColor { get; set; }

        Color ForeColor { get; set; }
    }
}
