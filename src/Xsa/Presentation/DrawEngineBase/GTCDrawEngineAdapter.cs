using System.Windows.Forms;

namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// The Windows Forms control a graph draws on (a user control, so graphs can float panels and scale). It paints double-buffered through
    /// <see cref="DrawAll"/>, and <see cref="Refresh(RefreshType)"/> repaints all of it, or only
    /// the data area for a data or marker refresh.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class GTCDrawEngineAdapter : UserControl
    {
        /// <summary>
        /// Creates the control with double-buffered, user-drawn painting.
        /// </summary>
        public GTCDrawEngineAdapter()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The area a data or marker refresh repaints; the whole control unless a graph narrows it.
        /// </summary>
        protected virtual System.Drawing.Rectangle DataArea
        {
            get { return ClientRectangle; }
        }

        /// <summary>
        /// Repaints now: everything for <see cref="RefreshType.DrawImmediately"/>, otherwise the
        /// data area only.
        /// </summary>
        public virtual void Refresh(RefreshType type)
        {
            if (type == RefreshType.DrawImmediately)
            {
                Invalidate();
            }
            else
            {
                Invalidate(DataArea);
            }
            Update();
        }

        /// <summary>
        /// Runs work on the control's thread: queued when called from another thread, at once
        /// otherwise. Nothing runs once the control is disposed.
        /// </summary>
        public void SafeBeginInvoke(MethodInvoker work)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(work);
            }
            else
            {
                work();
            }
        }

        /// <summary>
        /// Paints the whole graph on a Graphics.
        /// </summary>
        public virtual void DrawAll(System.Drawing.Graphics g)
        {
            g.Clear(BackColor);
        }

        /// <summary>
        /// Paints through <see cref="DrawAll"/>.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawAll(e.Graphics);
            base.OnPaint(e);
        }
    }
}
