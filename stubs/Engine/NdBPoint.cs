// Stand-in for the engine's N dB points: where a trace falls N dB from a marker on each side.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The N dB points of one marker.
    /// </summary>
    public class NdBPoint
    {
        /// <summary>True when the function is on for the marker.</summary>
        public bool Active { get; set; }

        /// <summary>True when both sides were found on the trace.</summary>
        public bool Valid { get; set; }

        /// <summary>X of the marker.</summary>
        public double PositionX { get; set; }

        /// <summary>Y of the marker.</summary>
        public double PositionY { get; set; }

        /// <summary>X of the left point.</summary>
        public double LeftPointX { get; set; }

        /// <summary>Y of the left point.</summary>
        public double LeftPointY { get; set; }

        /// <summary>X of the right point.</summary>
        public double RightPointX { get; set; }

        /// <summary>Y of the right point.</summary>
        public double RightPointY { get; set; }
    }
}
