using Agilent.SA.Types;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The Y part of a marker readout: the amplitude unit and the band function that changes it.
    /// </summary>
    public class MarkerYDisplay : TextDisplay
    {
        /// <summary>Creates the readout in dBm.</summary>
        public MarkerYDisplay()
            : base("", "dBm")
        {
            UnitType = YUnitType.dBm;
            FormatType = "F2";
        }

        /// <summary>Band function of the marker.</summary>
        public BandFunctionType BFMode { get; set; }
    }
}
