// Stand-in for the measurement engine's trace history: a trace that also keeps its past sweeps
// (slots) with their start times, as the spectrogram reads them.
namespace Agilent.SA.GPSA
{
    using System;
    using System.Diagnostics;
    using Keysight.NativeMemory.Arrays;

    /// <summary>
    /// A trace with its history. Each published sweep becomes slot 0 and moves the older ones up
    /// by one (slot 1 is the sweep before, …), up to <see cref="NumSlots"/> slots. The "Y array
    /// index" counts the same slots the other way, in time order (0 = oldest held). Start times are
    /// in seconds after the first sweep since the history was last cleared.
    /// </summary>
    public class SpectrumCollection : SweptSpectrum
    {
        private readonly Stopwatch m_clock = new Stopwatch();
        private DoubleArray[] m_slots = new DoubleArray[1];
        private double[] m_startTimes = new double[1];
        private DoubleArray m_empty = new DoubleArray(0);
        private int m_newest = -1;
        private int m_numValid;
        private int m_sweepsSinceClear;
        private int m_slotNumber;
        private double m_histStart = double.NaN;
        private double m_histStop = double.NaN;
        private int m_histPoints;

        /// <summary>Raised when the history is emptied.</summary>
        public event EventHandler ClearedTraceHistory;

        /// <summary>Number of slots the history holds at most.</summary>
        public int NumSlots
        {
            get { return m_slots.Length; }
        }

        /// <summary>Number of slots holding a sweep.</summary>
        public int NumValidSlots
        {
            get { return m_numValid; }
        }

        /// <summary>Number of values a slot holds.</summary>
        public int MaxStorageWidth
        {
            get { return NumPoints; }
        }

        /// <summary>
        /// Number of past sweeps (slot 1 and older) published since the history was last cleared,
        /// including those no longer held; a reader counts how many of them it has drawn.
        /// </summary>
        public int DataToRead
        {
            get { return Math.Max(0, m_sweepsSinceClear - 1); }
        }

        /// <summary>X of the first point.</summary>
        public double XStart
        {
            get { return NumPoints > 0 ? X[0] : 0.0; }
        }

        /// <summary>X of the last point.</summary>
        public double XStop
        {
            get { return NumPoints > 0 ? X[NumPoints - 1] : 0.0; }
        }

        /// <summary>Time added to a time axis (X in zero span), in seconds.</summary>
        public double SweepTimeOffset { get; set; }

        /// <summary>
        /// The slot the trace shows (the trace marker): 0 is the newest sweep; clamped to the
        /// slots held.
        /// </summary>
        public override int SlotNumber
        {
            get { return Math.Max(0, Math.Min(m_slotNumber, m_numValid - 1)); }
        }

        /// <summary>
        /// Sets the slot the trace shows.
        /// </summary>
        public void SetSlotNumber(int slot)
        {
            m_slotNumber = slot;
        }

        /// <summary>
        /// Sets how many slots the history holds; a change empties it.
        /// </summary>
        public void SetNumSlots(int slots)
        {
            slots = Math.Max(1, slots);
            if (slots != m_slots.Length)
            {
                m_slots = new DoubleArray[slots];
                m_startTimes = new double[slots];
                ClearHistory();
            }
        }

        /// <summary>
        /// Publishes the sweep and stores it as slot 0; a sweep over another X axis first empties
        /// the history.
        /// </summary>
        public override void Publish()
        {
            base.Publish();
            if (NumPoints != m_histPoints || XStart != m_histStart || XStop != m_histStop)
            {
                m_histPoints = NumPoints;
                m_histStart = XStart;
                m_histStop = XStop;
                ClearHistory();
            }
            if (m_sweepsSinceClear == 0)
            {
                m_clock.Restart();
            }
            m_newest = (m_newest + 1) % m_slots.Length;
            DoubleArray slot = m_slots[m_newest];
            if (slot == null || slot.Length != NumPoints)
            {
                slot = new DoubleArray(NumPoints);
                m_slots[m_newest] = slot;
            }
            for (int i = 0; i < NumPoints; i++)
            {
                slot[i] = Y[i];
            }
            m_startTimes[m_newest] = m_clock.Elapsed.TotalSeconds;
            m_numValid = Math.Min(m_numValid + 1, m_slots.Length);
            m_sweepsSinceClear++;
        }

        /// <summary>
        /// Empties the history and raises <see cref="ClearedTraceHistory"/>.
        /// </summary>
        public void ClearHistory()
        {
            m_newest = -1;
            m_numValid = 0;
            m_sweepsSinceClear = 0;
            ClearedTraceHistory?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The sweep in a slot (0 = newest); NaN values for a slot not held.
        /// </summary>
        public override DoubleArray FindYArrayFromZIndex(int zIndex)
        {
            if (zIndex < 0 || zIndex >= m_numValid)
            {
                if (m_empty.Length != NumPoints)
                {
                    m_empty = new DoubleArray(NumPoints);
                    for (int i = 0; i < NumPoints; i++)
                    {
                        m_empty[i] = double.NaN;
                    }
                }
                return m_empty;
            }
            return m_slots[Ring(zIndex)];
        }

        /// <summary>
        /// Start time of a slot (0 = newest), NaN for a slot not held.
        /// </summary>
        public double StartTimeForSlot(int slot)
        {
            if (slot < 0 || slot >= m_numValid)
            {
                return double.NaN;
            }
            return m_startTimes[Ring(slot)];
        }

        /// <summary>
        /// Y array index (time order) of the sweep running at a time: the newest sweep that started
        /// at or before it; -1 when the time is before the oldest sweep held.
        /// </summary>
        public int FindIndexOfZ(double time)
        {
            for (int slot = 0; slot < m_numValid; slot++)
            {
                if (StartTimeForSlot(slot) <= time)
                {
                    return m_numValid - 1 - slot;
                }
            }
            return -1;
        }

        /// <summary>
        /// Start time of the sweep at a Y array index (time order), NaN when not held.
        /// </summary>
        public double FindZValueFromYArrayIndex(int index)
        {
            return StartTimeForSlot(m_numValid - 1 - index);
        }

        /// <summary>
        /// The slot (0 = newest) of a Y array index (time order).
        /// </summary>
        public int GetTimeSlotIndex(int index)
        {
            return m_numValid - 1 - index;
        }

        /// <summary>
        /// Makes a block of slots ready to read; the stand-in holds every slot in memory, so they
        /// are ready already.
        /// </summary>
        public void LoadBlockOfArrays(int firstSlot, int lastSlot)
        {
        }

        private int Ring(int slot)
        {
            return (m_newest - slot + m_slots.Length) % m_slots.Length;
        }
    }
}
