using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A vertical line at an X value, labelled at its top.
    /// </summary>
    public class VertDisplayLine : DisplayLine
    {
        /// <inheritdoc/>
        protected override PointF DrawLine(CoordMap map, Graphics g, Pen pen, int labelPosition)
        {
            int x = map.XTransform(Value);
            g.DrawLine(pen, x, map.VertIntRange.RangeBegin, x, map.VertIntRange.RangeEnd);
            return new PointF(x + 3, map.VertIntRange.RangeBegin + 4 + (labelPosition > 0 ? labelPosition * 14 : 0));
        }
    }
}
