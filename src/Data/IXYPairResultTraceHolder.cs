namespace Keysight.SA.Data
{
    /// <summary>
    /// Point counts of one result trace of X/Y pairs.
    /// </summary>
    public interface IXYPairResultTraceHolder
    {
        /// <summary>Number of points of the trace.</summary>
        int NumberOfPoints { get; }

        /// <summary>Number of points that hold measured data.</summary>
        int ValidNumberOfPoints { get; }
    }
}
