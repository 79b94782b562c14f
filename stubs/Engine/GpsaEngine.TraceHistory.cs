// Stand-in for the instrument's swept measurement engine (continued): the trace history the
// spectrogram reads, and pausing at a sweep boundary.
namespace Agilent.SA.GPSA
{
    using System;
    using Keysight.SA.Data;

    public partial class GpsaEngine
    {
        private bool m_paused;

        /// <summary>
        /// Pauses or resumes at the sweep boundary as the state's "m_isPausing" asks: on pausing
        /// raises <see cref="Pausing"/> and <see cref="Paused"/>, on resuming
        /// <see cref="Resumed"/>. True while paused (no sweep is taken).
        /// </summary>
        private bool PauseAtSweepBoundary()
        {
            bool pause = Get<IBooleanParameter>("m_isPausing").Value;
            if (pause && !m_paused)
            {
                m_paused = true;
                Pausing?.Invoke(this, EventArgs.Empty);
                Paused?.Invoke(this, EventArgs.Empty);
            }
            else if (!pause && m_paused)
            {
                m_paused = false;
                Resumed?.Invoke(this, EventArgs.Empty);
            }
            return m_paused;
        }

        /// <summary>
        /// Sizes each trace's history to the storage depth (plus the newest sweep, slot 0) before
        /// the sweep is stored; the trace markers may point at any stored slot.
        /// </summary>
        private void SizeTraceHistory()
        {
            int depth = Math.Max(1, Get<IIntParameter>("TraceStorageDepth").Value);
            IIntParameterArray traceMarkers = Get<IIntParameterArray>("TraceMarkers");
            for (int t = 0; t < NumTraces; t++)
            {
                ((SpectrumCollection)UserTraces[t].Result).SetNumSlots(depth + 1);
                traceMarkers[t].MaxValue = depth;
            }
        }

        /// <summary>
        /// After the sweep is stored: each trace shows the slot its trace marker selects, and the
        /// marker's time query reads that slot's start time.
        /// </summary>
        private void ReadTraceHistory()
        {
            IIntParameterArray traceMarkers = Get<IIntParameterArray>("TraceMarkers");
            ITimeParameterArray times = Get<ITimeParameterArray>("TraceMarkerTimeQueries");
            for (int t = 0; t < NumTraces; t++)
            {
                var history = (SpectrumCollection)UserTraces[t].Result;
                history.SetSlotNumber(traceMarkers[t].Value);
                times[t].Value = history.StartTimeForSlot(traceMarkers[t].Value);
            }
        }
    }
}
