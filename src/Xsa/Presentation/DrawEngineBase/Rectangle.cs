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

        /// <summary>Left edge.</summary>
        public void GetX(out int value)
        {
            value = m_rect.X;
        }

        /// <summary>Top edge.</summary>
        public void GetY(out int value)
        {
            value = m_rect.Y;
        }

        /// <summary>Top edge.</summary>
        public void GetTop(out int value)
        {
            value = m_rect.Top;
        }

        /// <summary>Bottom edge.</summary>
        public void GetBottom(out int value)
        {
            value = m_rect.Bottom;
        }

        /// <summary>Width.</summary>
        public void GetWidth(out int value)
        {
            value = m_rect.Width;
        }

        /// <summary>Height.</summary>
        public void GetHeight(out int value)
        {
            value = m_rect.Height;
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
