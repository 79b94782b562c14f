using System.Drawing;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// A horizontal line at a Y value, labelled at its left end.
    /// </summary>
    public class HorizDisplayLine : DisplayLine
    {
        /// <inheritdoc/>
        protected override PointF DrawLine(CoordMap map, Graphics g, Pen pen, int labelPosition)
        {
            int y = map.YTransform(Value);
            g.DrawLine(pen, map.HorzIntRange.RangeBegin, y, map.HorzIntRange.RangeEnd, y);
            return new PointF(map.HorzIntRange.RangeBegin + 4 + (labelPosition > 0 ? labelPosition : 0), y - 14);
        }
    }
}
