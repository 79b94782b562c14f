namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// A pixel rectangle of the draw engine; converts to and from System.Drawing.Rectangle.
    /// </summary>
    public struct Rectangle
    {
        private System.Drawing.Rectangle m_rect;

        /// <summary>
        /// Creates the rectangle from a GDI+ rectangle.
        /// </summary>
        public Rectangle(System.Drawing.Rectangle rect)
        {
            m_rect = rect;
        }

        /// <summary>
        /// The GDI+ rectangle with the same position and size.
        /// </summary>
        public static explicit operator System.Drawing.Rectangle(Rectangle rect)
        {
            return rect.m_rect;
        }

        /// <summary>
        /// The draw-engine rectangle with the same position and size.
        /// </summary>
        public static explicit operator Rectangle(System.Drawing.Rectangle rect)
        {
            return new Rectangle(rect);
        }
    }
}
