namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// The Graphics a graph is being painted on, handed to its drawing steps.
    /// </summary>
    public class DrawTraceEventArgs : System.EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public DrawTraceEventArgs(System.Drawing.Graphics graphics)
        {
            Graphics = graphics;
        }

        /// <summary>The Graphics being painted on.</summary>
        public System.Drawing.Graphics Graphics { get; private set; }
    }
}
