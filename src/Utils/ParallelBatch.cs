namespace Agilent.SA.Utils
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs a loop body over chunks of an index range in parallel.
    /// </summary>
    public static class ParallelBatch
    {
        /// <summary>
        /// Splits [fromInclusive, toExclusive) into chunks and calls body(start, end) for each
        /// chunk in parallel; returns when all have run. An empty range calls nothing.
        /// </summary>
        public static void For(int fromInclusive, int toExclusive, Action<int, int> body)
        {
            if (toExclusive <= fromInclusive)
            {
                return;
            }
            Parallel.ForEach(Partitioner.Create(fromInclusive, toExclusive), range => body(range.Item1, range.Item2));
        }
    }
}
