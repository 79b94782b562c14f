// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): the allocation list
// of a user or channel, holding the allocations added to it in order.
namespace Agilent.Vsa.LTE
{
    using System.Collections.Generic;

    /// <summary>
    /// The allocations of a downlink user or an uplink channel. PUCCH allocations are per slot,
    /// so there a new allocation (a 1 ms subframe) adds the allocations of both its slots.
    /// </summary>
    public class LteAllocations : List<_LteAllocation>
    {
        private readonly int m_allocsPerNew;

        /// <summary>
        /// Creates an empty list whose <see cref="NewAlloc"/> adds allocsPerNew allocations.
        /// </summary>
        public LteAllocations(int allocsPerNew)
        {
            m_allocsPerNew = allocsPerNew;
        }

        /// <summary>
        /// Adds a new allocation (for PUCCH: both slots of a subframe) and returns the first one added.
        /// </summary>
        public _LteAllocation NewAlloc()
        {
            int first = Count;
            for (int i = 0; i < m_allocsPerNew; i++)
            {
                Add(new _LteAllocation(Count));
            }
            return this[first];
        }

        /// <summary>
        /// The allocation at an index.
        /// </summary>
        public _LteAllocation Item(int index)
        {
            return this[index];
        }
    }
}
