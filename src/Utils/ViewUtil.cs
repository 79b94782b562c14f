namespace Agilent.SA.Utils
{
    using Agilent.SA.GPSA;
    using Keysight.SA.Data;

    /// <summary>
    /// Questions about the view a display serves.
    /// </summary>
    public static class ViewUtil
    {
        /// <summary>
        /// True when the view is the trace zoom view, or trace zoom is on in the state.
        /// </summary>
        public static bool IsTraceZoomOn(IDataDictionary state, GpsaViewType viewType)
        {
            IBooleanParameter zoom = state == null ? null : state.SafeGet<IBooleanParameter>("TraceZoom");
            return viewType == GpsaViewType.TraceZoom || (zoom != null && zoom.Value);
        }
    }
}
