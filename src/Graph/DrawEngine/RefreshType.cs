namespace Agilent.SA.Graph.DrawEngine
{
    /// <summary>
    /// What a Refresh repaints: all, the data only or the markers only; NewScan adds a scan, ToFront brings the view forward. Twin of Xsa.Presentation.DrawEngineBase.RefreshType: the members have equal values, so the two convert by a cast.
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
