/*
 * Result data for the PVT view. It builds on swept result data with the Pvt view type, initializes
 * the PvtDisplay it is given, and installs PVT-specific bandwidth, swept and Y-annotation adapters
 * before the base adapter setup. Afterwards it fills the related-trace list with the same trace
 * index range that PvtDisplay enables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.SA.GPSA;
using Agilent.SA.Graph;
using Agilent.SA.Application;
using Agilent.SA.Comdlg;
using Agilent.SA.Dbase;
using Agilent.SA.FileTypes.FileInfo;
using Agilent.SA.FileTypes.FileSave;
using Agilent.SA.Measurements;
using Agilent.SA.Panel;
using Agilent.SA.Print;
using Agilent.SA.Utils;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.ResultData;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.SA.Signals;
using Keysight.SA.Measurements.Rtsa.Data;
using ApplicationRes = Agilent.SA.Application.ResourceCatalog;

namespace Agilent.SA.Measurements.Rtsa
{
    /// <summary>
    /// PvtResultData holds the result data for the PVT application. It handles the update of the data
    /// and also keeps the graph updated.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class PvtResultData : SweptMeasResultData
    {
        //////////////////////////////////////////////////
        // Constructors
        //////////////////////////////////////////////////
        public PvtResultData(IMeasurement theMeas, GPSADisplay display)
            : base(theMeas, GpsaViewType.Pvt, display)
        {
            // Initialize other objects
            PvtDisplay pvtDisplay = m_gpsaDisplay as PvtDisplay;
            // The display must be a PvtDisplay. With any other type the as-cast yields null and
            // this line throws NullReferenceException.
            pvtDisplay.Initialize();

        }

        static int GetNumTraces()
        {
            return 12;
        }

        // Initializes display adapters by GPSA view type
        protected override void InitializeDisplayAdapters(GPSAMeasurement gpsaMeas, GpsaViewType viewType)
        {
            // These three adapters are assigned before the base method runs.
            m_bwDisplayAdapter = new PvtBandwidthDisplayAdapter(m_gpsaDisplay, m_data);
            m_sweptDisplayAdapter = new PvtSweptDisplayAdapter(m_gpsaDisplay, m_data, viewType);
            m_annotYDisplayAdapter = new AnnotYDisplayAdapter("PvtScalePerDivison",
                "PvtReferenceLevel", "PvtReferenceLevelUI", m_gpsaDisplay, m_data);

            base.InitializeDisplayAdapters(gpsaMeas, viewType);

            // The list is cleared and refilled in place, so the list owned by the draw-results
            // adapter ends up holding the inclusive PVT index range.
            List<Int32> relatedTraceList = m_DrawResultsDispAdapter.RelatedTraces;
            relatedTraceList.Clear();
            int startIndex = RtsaCommon.GetPvtStartIndex();
            int endIndex = RtsaCommon.GetPvtEndIndex();

            for (int ii = startIndex; ii <= endIndex; ++ii)
            {
                relatedTraceList.Add(ii);
            }
        }


    }
}
