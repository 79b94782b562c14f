namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// The new render size of a draw engine.
    /// </summary>
    public class SizeChangedCalledEventArgs : System.EventArgs
    {
        /// <summary>
        /// Creates the arguments for a new size.
        /// </summary>
        public SizeChangedCalledEventArgs(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>New width in pixels.</summary>
        public double Width { get; private set; }

        /// <summary>New height in pixels.</summary>
        public double Height { get; private set; }
    }
}
