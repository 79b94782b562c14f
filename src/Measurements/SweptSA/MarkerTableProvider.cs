/*
 * Supplies display text for a marker table, one MarkerTableEntry per marker row. The provider
 * looks up its marker parameter arrays from the data dictionary once, when it is constructed. It
 * then fills an entry's text fields by indexing those arrays with the same row number. Mode text
 * and trace text are written by separate helpers, and the trace helper is given the row's mode by
 * its caller.
 */
using System;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using MarkerMode = Agilent.SA.UI.MarkerMode;

namespace Agilent.SA.Measurements.SweptSA
{
    /// <summary>
    /// A plain holder of display strings for one table row, with no logic of its own.
    /// </summary>
    class MarkerTableEntry
    {
        public MarkerTableEntry()
        {
        }

        public String Number { get; set; }
        public String Mode { get; set; }
        public String Reference { get; set; }
        public String Trace { get; set; }
        public String Auto { get; set; }

        public String Readout { get; set; }

        public String FreqDeltaFreq { get; set; }
        public String Function { get; set; }
        public String FunctionValue { get; set; }
        public String Lines { get; set; }
    }

    class MarkerTableProvider
    {
        IDataDictionary _data;

        IIntParameter _selectedMarkerNum;
        IEnumParameterArray _markerMode;
        IIntParameterArray _refMarkerNum;
        IIntParameterArray _traceNum;
        IEnumParameterArray _scaleType;
        ITimeFreqParameterArray _x;
        IMarkerYParameterArray _y;
        IEnumParameterArray _func;
        ITimeFreqParameterArray _width;
        IMarkerYParameterArray _yRes;
        IBooleanParameterArray _traceActive;
        ISwitchableParameterArray _yContainer;
        IIntParameter _yType;

        /// <summary>
        /// SafeGet runs once per key here. The helpers below index the cached arrays directly and
        /// never repeat the lookup.
        /// </summary>
        public MarkerTableProvider(IDataDictionary data)
        {
            _data = data;

            _selectedMarkerNum = _data.SafeGet<IIntParameter>("SelectedMarker");
            _markerMode = _data.SafeGet<IEnumParameterArray>("MarkerMode");
            _refMarkerNum = _data.SafeGet<IIntParameterArray>("MarkerRef");
            _traceNum = _data.SafeGet<IIntParameterArray>("MarkerTraceNum");
            _scaleType = _data.SafeGet<IEnumParameterArray>("MarkerXReadOut");
            _x = _data.SafeGet<ITimeFreqParameterArray>("MarkerXAnnot");
            _y = _data.SafeGet<IMarkerYParameterArray>("MarkerTableY");
            _func = _data.SafeGet<IEnumParameterArray>("MarkerFunction");
            _width = _data.SafeGet<ITimeFreqParameterArray>("MarkerWidthKey");
            _yRes = _data.SafeGet<IMarkerYParameterArray>("MarkerY");
            _traceActive = _data.SafeGet<IBooleanParameterArray>("Trace Update");
            _yContainer = _data.SafeGet<ISwitchableParameterArray>("MarkerYContainer");
            _yType = _data.SafeGet<IIntParameter>("MarkerYType");
        }

        private void UpdateMode(MarkerTableEntry entry, int i)
        {
            // The stored enum value is cast to MarkerMode. Off, and any value not listed, both
            // give "Off".
            switch ((MarkerMode)_markerMode[i].Value)
            {
                case MarkerMode.Normal:
                    entry.Mode = "Normal";
                    break;
                case MarkerMode.Fixed:
                    entry.Mode = "Fixed";
                    break;
                case MarkerMode.Delta:
                    // The reference marker is read from the same row index, so a reference value
                    // of 2 shows as "Δ2".
                    int refVal = _refMarkerNum[i].Value;
                    entry.Mode = "Δ" + refVal;
                    break;
                case MarkerMode.Off:
                default:
                    entry.Mode = "Off";
                    break;
            }
        }

        /// <summary>
        /// The mode comes in as an argument rather than being read from _markerMode. The trace
        /// value is read before the mode check, so the row index must be valid even when the marker
        /// is Off.
        /// </summary>
        private void UpdateTraceNum(int row, MarkerMode mode, MarkerTableEntry entry)
        {
            int traceVal = _traceNum[row].Value;
            if (mode == MarkerMode.Off)
            {
                // blank out if the marker mode is Off
                entry.Trace = "";
            }
            else
            {
                // Concatenating with an empty string turns the int into decimal text, so 3 becomes
                // "3".
                entry.Trace = "" + traceVal;
            }
        }
    } // end class MarkerTableProvider
} // end namespace Agilent.SA.Measurements.SweptSA
