/*
 * Keeps the display's peak annotation in step with the peak-list parameters held in a shared data
 * dictionary. The constructor looks up four parameters by key and registers two handlers with an
 * EventConnectionManager, which ConnectEvents and DisconnectEvents attach and detach. A change to
 * the peak-table state turns the annotation on or off. A change flag on the peak list copies peaks
 * into the annotation, converting each Y value for the display. Both handlers set RefreshMarkers
 * afterwards.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.Spectrum;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    public class PeakDisplayAdapter
    {
        EventConnectionManager m_eventConnectionManager;
    
        GPSADisplay m_display;

        IBooleanParameter m_peakTableOn;

        IDataDictionary m_state;

        ITimeFreqParameterArray m_peaksX;
        IAmplitudeParameterArray m_peaksY;
        IBooleanParameter m_peakListChanged;

        public PeakDisplayAdapter(GPSADisplay display, IDataDictionary state)
        {
            m_display = display;
            m_state = state;

            m_eventConnectionManager = new EventConnectionManager();

            // The data objects must be fetched first, because InitializeEvents registers handlers
            // on the parameter objects fetched here.
            InitializeDataObjects();
            InitializeEvents();
        }

        void InitializeDataObjects()
        {
            m_peaksX = m_state.SafeGet<ITimeFreqParameterArray>("PeakListX");
            m_peaksY = m_state.SafeGet<IAmplitudeParameterArray>("PeakListY");
            m_peakTableOn = m_state.SafeGet<IBooleanParameter>("PeakTableState");
            m_peakListChanged = m_state.SafeGet<IBooleanParameter>("PeakListChanged");
        }

        void InitializeEvents()
        {
            m_eventConnectionManager.Add(m_peakTableOn, OnPeakTableStateChanged);
            m_eventConnectionManager.Add(m_peakListChanged, this.UpdatePeakAnnotation);
        }

        public virtual void ConnectEvents()
        {
            m_eventConnectionManager.ConnectEvents();
        }

        public virtual void DisconnectEvents()
        {
            m_eventConnectionManager.DisconnectEvents();
        }

        void OnPeakTableStateChanged(object sender, EventArgs e)
        {
            if (m_peakTableOn.Value)
            {
                m_display.PeakAnnot.State = true;
            }
            else
            {
                m_display.PeakAnnot.State = false;
            }

            m_display.RefreshMarkers = true;
        }

        public void UpdatePeakAnnotation(object sender, EventArgs e)
        {
            int numValidPeaks = 0;
            // Example: X = [1e9, 2e9, NaN, 4e9] copies peaks 0 and 1, stops at index 2 and sets
            // NumPeaks to 2, so the entry at index 3 is never read. m_peaksY is read at the same
            // index, so it must be at least as long as the valid part of m_peaksX.
            for (int index = 0; index < m_peaksX.Size; index++)
            {
                if (!Double.IsNaN(m_peaksX[index].Value))
                {
                    m_display.PeakAnnot.Peaks[index].X = m_peaksX[index].Value;
                    m_display.PeakAnnot.Peaks[index].Y = DisplayConvertY.Perform(m_display, m_state, m_peaksY[index].Value);
                    numValidPeaks++;
                }
                else
                {
                    // At this point index already equals the count of peaks copied.
                    numValidPeaks = index;  // Peaks are ordered; break as soon as one's invalid
                    break;
                }
            }
            // Annotation entries past this count are not rewritten here.
            m_display.PeakAnnot.NumPeaks = numValidPeaks;
            m_display.RefreshMarkers = true;
        }
    }
}
