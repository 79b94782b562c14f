namespace Keysight.SA.Data
{
    /// <summary>
    /// Point counts of one result trace that is updated in place.
    /// </summary>
    public interface IDeltaTraceHolder
    {
        /// <summary>Number of points of the trace.</summary>
        int NumberOfPoints { get; }

        /// <summary>Number of points that hold measured data.</summary>
        int ValidNumberOfPoints { get; }
    }
}
