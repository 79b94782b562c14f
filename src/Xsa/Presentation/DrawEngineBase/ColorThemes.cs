using Agilent.SA.Graph.ColorThemes;

namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// The colours of a graph in its current theme: background, annotation, graticule, and the
    /// pass and edit colours. <see cref="UpdateThemes"/> hands them to the graph.
    /// </summary>
    public class ColorThemes
    {
        private Type m_current = Type.Normal;
        private System.Windows.Forms.Control m_owner;

        /// <summary>
        /// Creates the themes of a graph.
        /// </summary>
        public ColorThemes(System.Windows.Forms.Control owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// The current theme; setting it applies the theme's background.
        /// </summary>
        public Type CurrentValue
        {
            get { return m_current; }
            set
            {
                m_current = value;
                UpdateThemes(false);
            }
        }

        private bool IsLight
        {
            get
            {
                return m_current == Type.Reverse || m_current == Type.MonoReverse || m_current == Type.NormalLight;
            }
        }

        private bool IsMono
        {
            get { return m_current == Type.MonoTrue || m_current == Type.MonoReverse; }
        }

        /// <summary>Background of the graph.</summary>
        public System.Drawing.Color BackColor
        {
            get { return IsLight ? System.Drawing.Color.White : System.Drawing.Color.Black; }
        }

        /// <summary>Colour of the annotation texts.</summary>
        public System.Drawing.Color NormalAnnotColor
        {
            get { return IsLight ? System.Drawing.Color.Black : System.Drawing.Color.White; }
        }

        /// <summary>Colour of the graticule lines.</summary>
        public System.Drawing.Color GraticuleColor
        {
            get { return IsLight ? System.Drawing.Color.DarkGray : System.Drawing.Color.FromArgb(96, 96, 96); }
        }

        /// <summary>Colour of passing results and of the ampcor trace.</summary>
        public System.Drawing.Color PassColor
        {
            get { return IsMono ? NormalAnnotColor : (IsLight ? System.Drawing.Color.Green : System.Drawing.Color.Lime); }
        }

        /// <summary>Colour of items being edited.</summary>
        public System.Drawing.Color EditColor
        {
            get { return IsMono ? NormalAnnotColor : (IsLight ? System.Drawing.Color.Blue : System.Drawing.Color.Cyan); }
        }

        /// <summary>
        /// Gives the graph the theme's background, repainting it if asked.
        /// </summary>
        public void UpdateThemes(bool refresh)
        {
            if (m_owner == null)
            {
                return;
            }
            m_owner.BackColor = BackColor;
            if (refresh)
            {
                m_owner.Invalidate();
            }
        }
    }
}
