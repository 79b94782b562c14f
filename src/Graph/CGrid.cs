namespace Agilent.SA.Graph
{
    /// <summary>
    /// Grid settings of a graph.
    /// </summary>
    public class CGrid
    {
        /// <summary>Most decades a log X grid shows.</summary>
        public float XMaxDecades { get; set; }

        /// <summary>Line style of the vertical lines.</summary>
        public Xsa.Presentation.DrawEngineBase.GridDrawType XLineType { get; set; }

        /// <summary>Line style of the horizontal lines.</summary>
        public Xsa.Presentation.DrawEngineBase.GridDrawType YLineType { get; set; }
    }
}
