namespace Agilent.SA.Graph
{
    /// <summary>
    /// How the marker readout shows: whether a caller controls its visibility, and the third
    /// line of a 3-D readout.
    /// </summary>
    public class MarkerReadOut
    {
        /// <summary>Creates a readout shown by the graph.</summary>
        public MarkerReadOut()
        {
            Visible = true;
        }

        /// <summary>Whether the readout has a third line.</summary>
        public bool Is3D { get; set; }

        /// <summary>When set, <see cref="Visible"/> decides whether the readout shows.</summary>
        public bool IsExternalVisibleControl { get; set; }

        /// <summary>Whether the readout shows when controlled externally.</summary>
        public bool Visible { get; set; }

        /// <summary>Third line of a 3-D readout.</summary>
        public TextDisplay ThirdLineText { get; set; }
    }
}
