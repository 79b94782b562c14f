namespace Keysight.SA.Data
{
    using System.Windows.Forms;

    /// <summary>
    /// Runs work on a control's UI thread.
    /// </summary>
    public static class ControlsHelper
    {
        /// <summary>
        /// Queues the work on the control's UI thread; runs it at once when the control has no
        /// handle yet, and drops it when the control is disposed.
        /// </summary>
        public static void SafeBeginInvoke(Control control, MethodInvoker work)
        {
            if (control.IsDisposed || control.Disposing)
            {
                return;
            }
            if (control.IsHandleCreated)
            {
                control.BeginInvoke(work);
            }
            else
            {
                work();
            }
        }
    }
}
