namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// What a Refresh repaints: all, the data only or the markers only; NewScan adds a scan, ToFront brings the view forward.
    /// </summary>
    public enum RefreshType
    {
        DrawImmediately,
        Dirty,
        RefreshMarker,
        NewScan,
        ToFront,
    }
}
