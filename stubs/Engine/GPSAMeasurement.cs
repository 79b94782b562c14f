// Stand-in for the swept measurement of the application: its engine and its state, with every
// parameter the swept display reads, at instrument-like defaults.
namespace Agilent.SA.GPSA
{
    using System;
    using Agilent.SA.Application;
    using Agilent.SA.Application.Controls;
    using Agilent.SA.Graph;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Types;
    using Keysight.Ccl.Api.UI;
    using Keysight.SA.Data;
    using MarkerMode = Agilent.SA.UI.MarkerMode;
    using ScaleType = Agilent.SA.Types.ScaleType;
    using TraceType = Agilent.SA.GpsaEngine.TraceType;

    /// <summary>
    /// One swept measurement: the engine and the state it sweeps from. The state's start/stop and
    /// center/span frequencies follow each other as on the instrument.
    /// </summary>
    public partial class GPSAMeasurement : IMeasurement
    {
        private bool m_coupling;

        /// <summary>
        /// Creates the measurement over the default state.
        /// </summary>
        public GPSAMeasurement() : this(CreateDefaultState())
        {
        }

        /// <summary>
        /// Creates the measurement over a state made by <see cref="CreateDefaultState"/> (and
        /// overridden by key).
        /// </summary>
        public GPSAMeasurement(DataDictionary state)
        {
            DataDictionary = state;
            Engine = new GpsaEngine(state);
            Couple("Center Frequency", FromCenterSpan);
            Couple("Span", FromCenterSpan);
            Couple("Start Frequency UI", FromStartStop);
            Couple("Stop Frequency UI", FromStartStop);
            Couple("Center Frequency UI", FromCenterUI);
            Couple("Mechanical Atten", FromAttenuators);
            Couple("Electrical Atten", FromAttenuators);
            Couple("Electrical Atten State", FromAttenuators);
            Couple("ReferenceLevel", FromRefLevel);
            Couple("ReferenceLevelOffset", FromRefLevel);
            Couple("YRefValue", FromShownRefLevel);
            OpenEditor("AmpcorTableEditorState", "AmpcorTableEditorControl", "AmpcorSelected", "Ampcor");
            OpenEditor("MPAdapterAmpcorTableEditorState", "MPAAmpcorTableEditorControl", "MPAdapterAmpcorSelected", "MPAdapterAmpcor");
            OpenEditor("LimitsTableEditorState", "LimitTableEditorControl", "SelectedLimit", "Limit");
        }

        /// <summary>The engine.</summary>
        public GpsaEngine Engine { get; }

        /// <summary>The state.</summary>
        public DataDictionary DataDictionary { get; }

        IDataDictionary IMeasurement.DataDictionary
        {
            get { return DataDictionary; }
        }

        /// <summary>Name of the measurement.</summary>
        public string CurrentMeasurementName { get; set; } = "Swept SA";

        /// <summary>Number of user traces.</summary>
        public int NumberOfTraces
        {
            get { return Engine.UserTraces.Length; }
        }

        private void Couple(string key, Action follow)
        {
            ((IDataObject)DataDictionary[key]).ValueChanged += (s, e) =>
            {
                if (!m_coupling)
                {
                    m_coupling = true;
                    follow();
                    m_coupling = false;
                }
            };
        }

        private IFrequencyParameter Freq(string key)
        {
            return DataDictionary.SafeGet<IFrequencyParameter>(key);
        }

        private void FromCenterSpan()
        {
            double center = Freq("Center Frequency").Value;
            double span = Freq("Span").Value;
            Freq("Center Frequency UI").Value = center;
            Freq("Start Frequency UI").Value = center - span / 2.0;
            Freq("Stop Frequency UI").Value = center + span / 2.0;
            DataDictionary.SafeGet<IBooleanParameter>("ZeroSpanBoolean").Value = span <= 0;
        }

        private void FromStartStop()
        {
            double start = Freq("Start Frequency UI").Value;
            double stop = Freq("Stop Frequency UI").Value;
            Freq("Center Frequency").Value = (start + stop) / 2.0;
            Freq("Center Frequency UI").Value = (start + stop) / 2.0;
            Freq("Span").Value = stop - start;
            DataDictionary.SafeGet<IBooleanParameter>("ZeroSpanBoolean").Value = stop <= start;
        }

        private void FromAttenuators()
        {
            double electrical = DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State").Value
                ? DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Electrical Atten").Value : 0.0;
            DataDictionary.SafeGet<IRelativeAmplitudeParameter>("TotalAtten").Value =
                DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Mechanical Atten").Value + electrical;
        }

        /// <summary>
        /// As the host does when a table editor opens: loads the selected table into the editor,
        /// which edits its first row.
        /// </summary>
        private void OpenEditor(string stateKey, string editorKey, string selectedKey, string prefix)
        {
            IBooleanParameter open = DataDictionary.SafeGet<IBooleanParameter>(stateKey);
            open.ValueChanged += (s, e) =>
            {
                if (!open.Value)
                {
                    return;
                }
                var editor = (TableEditorControl)DataDictionary[editorKey];
                int table = DataDictionary.SafeGet<IIntParameter>(selectedKey).Value - 1;
                ListValue x = DataDictionary.SafeGet<IListParameterArray>(prefix + "FreqData")[table].Value;
                ListValue y = DataDictionary.SafeGet<IListParameterArray>(prefix + "AmplData")[table].Value;
                if (editor.EditParameter == null)
                {
                    editor.LoadSource();
                }
                if (x.Length > 0 && y.Length > 0)
                {
                    editor.Edit(Convert.ToDouble(x[0]), Convert.ToDouble(y[0]));
                }
            };
        }

        private IAmplitudeParameter Level(string key)
        {
            return DataDictionary.SafeGet<IAmplitudeParameter>(key);
        }

        private void FromRefLevel()
        {
            // The reference level shown on the Y axis is the input's plus the offset, as the
            // traces are.
            Level("YRefValue").Value = Level("ReferenceLevel").Value + DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value;
        }

        private void FromShownRefLevel()
        {
            Level("ReferenceLevel").Value = Level("YRefValue").Value - DataDictionary.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value;
        }

        /// <summary>
        /// Creates the state with every key the swept display and the engine read, at the
        /// defaults of an analyzer after preset: 1 GHz center, 10 MHz span, 1001 points, 100 kHz
        /// RBW, 0 dBm reference level at 10 dB/div, trace 1 clear-writing with the normal
        /// detector, markers off, and three simulated signals near the center.
        /// </summary>
        public static DataDictionary CreateDefaultState()
        {
            var d = new DataDictionary();
            const int traces = GpsaEngine.NumTraces;
            const int markers = GpsaEngine.NumMarkers;
            const int limits = GpsaEngine.NumLimits;
            const int corrections = GpsaEngine.NumCorrections;
            const int lines = 4;
            const int peaks = 10;

            // Frequency and sweep
            Add(d, new FrequencyParameter { Key = "Center Frequency", Value = 1e9, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "Center Frequency UI", Value = 1e9, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "Span", Value = 10e6, FormatString = "{0:A5}Hz" });
            Add(d, new FrequencyParameter { Key = "Start Frequency UI", Value = 995e6, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "Stop Frequency UI", Value = 1005e6, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "Frequency Offset", FormatString = "{0:A5}Hz" });
            Add(d, new BooleanParameter { Key = "CenterSpanMode", Value = true });
            Add(d, new BooleanParameter { Key = "ZeroSpanBoolean" });
            Add(d, new EnumParameter { Key = "X Axis Scale", Value = XAxisScale.Lin });
            Add(d, new IntParameter { Key = "Sweep Points", Value = 1001 });
            Add(d, new TimeParameter { Key = "Sweep Time", Value = 1e-3, FormatString = "{0:A4}s" });
            Add(d, new BooleanParameter { Key = "Sweep Time Auto", Value = true });
            Add(d, new TimeParameter { Key = "SweepTimeFft", Value = 1e-3, FormatString = "{0:A4}s" });
            Add(d, new SweepTypeHWEnumParam { Key = "Sweep Type", Value = AcquisitionTech.Swept });
            Add(d, new BooleanParameter { Key = "SweepTypeMode", Value = true });
            Add(d, new BooleanParameter { Key = "SweptDensityActive" });
            Add(d, new IntParameter { Key = "PvtPoints", Value = 1001 });
            Add(d, new TimeParameter { Key = "PvtSweepTime", Value = 1e-3, FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "PvtXRefValue", FormatString = "{0:A4}s" });
            Add(d, new EnumParameter { Key = "PvtXRefPosition", Value = XAxisRefPosition.Left });
            Add(d, new TimeParameter { Key = "PvtXScalePerDiv", Value = 100e-6, FormatString = "{0:A4}s" });

            // Bandwidths
            Add(d, new FrequencyParameter { Key = "Resolution Band Width", Value = 100e3, FormatString = "{0:A3}Hz" });
            Add(d, new FrequencyParameter { Key = "Video Bandwidth", Value = 100e3, FormatString = "{0:A3}Hz" });
            Add(d, new BooleanParameter { Key = "RbwMode", Value = true });
            Add(d, new BooleanParameter { Key = "VbwMode", Value = true });
            Add(d, new RbwFilterBwEnumParam { Key = "Resolution Bandwidth Filter Bandwidth", Value = RbwFilterBw.Normal });
            Add(d, new RbwShapeEnumParam { Key = "Resolution Bandwidth Shape", Value = RbwShape.Gaussian });
            Add(d, new EnumParameter { Key = Deps.Names.EmcStandard, Value = EmcStandard.None });
            Add(d, new BooleanParameter { Key = "SourceTrackingEnabled" });

            // Amplitude
            var yUnit = new AmplitudeUnitParameter { Key = "Y Axis Unit", Value = AntennaAmplitudeUnit.dBm };
            var impedance = new ImpedanceParameter { Key = "Impedance", Value = 50.0 };
            Add(d, yUnit);
            Add(d, impedance);
            Add(d, new AmplitudeParameter { Key = "ReferenceLevel", AmplitudeUnit = yUnit, Impedance = impedance, FormatString = "{0:F2} dBm" });
            Add(d, new AmplitudeParameter { Key = "YRefValue", AmplitudeUnit = yUnit, Impedance = impedance, FormatString = "{0:F2} dBm" });
            Add(d, new RelativeAmplitudeParameter { Key = "ReferenceLevelOffset", FormatString = "{0:F2} dB" });
            Add(d, new RelativeAmplitudeParameter { Key = "YScalePerDiv", Value = 10.0, FormatString = "{0:F2} dB" });
            Add(d, new EnumParameter { Key = "Y Scale Type", Value = ScaleType.Log });
            Add(d, new RelativeAmplitudeParameter { Key = "Mechanical Atten", Value = 10.0, FormatString = "{0:F0} dB" });
            Add(d, new RelativeAmplitudeParameter { Key = "Electrical Atten", FormatString = "{0:F0} dB" });
            Add(d, new BooleanParameter { Key = "Electrical Atten State" });
            Add(d, new RelativeAmplitudeParameter { Key = "TotalAtten", Value = 10.0, FormatString = "{0:F0} dB" });
            Add(d, new BooleanParameter { Key = "NormalizeState" });
            Add(d, new RelativeAmplitudeParameter { Key = "NormalizeRefLevel", FormatString = "{0:F2} dB" });
            Add(d, new IntParameter { Key = "NormalizeRefPosition", Value = 10 });
            Add(d, new AmplitudeParameter { Key = "PvtReferenceLevel", AmplitudeUnit = yUnit, Impedance = impedance, FormatString = "{0:F2} dBm" });
            Add(d, new AmplitudeParameter { Key = "PvtReferenceLevelUI", AmplitudeUnit = yUnit, Impedance = impedance, FormatString = "{0:F2} dBm" });
            Add(d, new RelativeAmplitudeParameter { Key = "PvtScalePerDivison", Value = 10.0, FormatString = "{0:F2} dB" });

            // Traces and detectors
            var display = Bools("Trace Display", traces, false);
            var update = Bools("Trace Update", traces, false);
            display[0].Value = true;
            update[0].Value = true;
            Add(d, display);
            Add(d, update);
            Add(d, new EnumParameterArray("Detector", traces, Detector.Normal));
            Add(d, new EnumParameterArray("Trace Type", traces, TraceType.ClearWrite));
            Add(d, new EnumParameterArray("TraceMathType", traces, TraceMathMode.None));
            Add(d, new EnumParameter { Key = "Average Type", Value = AverageType.Log });
            Add(d, new BooleanParameter { Key = "Average State" });
            Add(d, new IntParameter { Key = "SelectedTrace", Value = 1 });
            Add(d, new IntParameter { Key = "SelectedTraceDisplayOnly", Value = 1 });
            var order = new IntParameterArray("TraceNumberDisplayTraces", traces);
            for (int i = 0; i < traces; i++)
            {
                order[i].Value = i;
            }
            Add(d, order);
            d["NUM_SPECTRUM_TRACES"] = traces;
            Add(d, new BooleanParameter { Key = "ClearedTrace" });
            Add(d, new BooleanParameter { Key = "DisplayEnable", Value = true });
            Add(d, new BooleanParameter { Key = "Recall" });
            Add(d, new BooleanParameter { Key = "DRIState" });

            // Markers
            Add(d, new IntParameter { Key = "SelectedMarker", Value = 1, MinValue = 1, MaxValue = markers });
            Add(d, new EnumParameterArray("MarkerMode", markers, MarkerMode.Off));
            Add(d, Ints("MarkerTraceNum", markers, i => 1));
            Add(d, Ints("MarkerRef", markers, i => (i + 1) % markers + 1));
            var markerX = new DoubleParameterArray("MarkerXBase", markers);
            var width = new DoubleParameterArray("MarkerWidth", markers);
            var widthKey = new TimeFreqParameterArray("MarkerWidthKey", markers);
            for (int i = 0; i < markers; i++)
            {
                markerX[i].Value = double.NaN;
                width[i].Value = 500e3;
                widthKey[i].Value = 500e3;
                widthKey[i].FormatString = "{0:A4}Hz";
            }
            Add(d, markerX);
            Add(d, width);
            Add(d, widthKey);
            Add(d, new EnumParameterArray("MarkerFunction", markers, BandFunctionMode.Off));
            Add(d, new EnumParameterArray("MarkerXReadOut", markers, MarkerReadOutType.Frequency));
            Add(d, TimeFreqs("MarkerXAnnot", markers, "{0:A4}Hz"));
            Add(d, TimeFreqs("MarkerZAnnot", markers, "{0:A4}s"));
            Add(d, new IntParameterArray("MarkerZSlotNumber", markers));
            Add(d, Bools("MarkerLines", markers, false));
            Add(d, Bools("ContinuousPeak", markers, false));
            Add(d, Bools("MarkerCountState", markers, false));
            var counts = new FrequencyParameterArray("MarkerCountResults", markers);
            var markerY = MarkerYs("MarkerY", markers, yUnit, impedance);
            var tableY = MarkerYs("MarkerTableY", markers, yUnit, impedance);
            var yContainer = new ISwitchableParameter[markers];
            for (int i = 0; i < markers; i++)
            {
                counts[i].Value = double.NaN;
                yContainer[i] = new SwitchableParameter(markerY[i], new DoubleParameter { FormatString = "{0:F2}" }, new DoubleParameter { FormatString = "{0:F2}" });
            }
            Add(d, counts);
            Add(d, markerY);
            Add(d, tableY);
            Add(d, new SwitchableParameterArray("MarkerYContainer", yContainer));
            Add(d, new DoubleParameter { Key = "MarkerYPercent", FormatString = "{0:F2}" });
            Add(d, new RelativeAmplitudeParameter { Key = "MarkerYRelative", FormatString = "{0:F2} dB" });
            Add(d, new IntParameter { Key = "MarkerYType" });
            Add(d, new BooleanParameter { Key = "FrequencyAnnotationVisible", Value = true });
            Add(d, new BooleanParameter { Key = "SpectrogramResultState" });
            Add(d, new BooleanParameter { Key = "DirtyMarker" });
            d["GpsaDataInjector"] = new GpsaDataInjector();

            // N dB points
            Add(d, new BooleanParameter { Key = "NdBState" });
            Add(d, new RelativeAmplitudeParameter { Key = "NdBValue", Value = -3.0, FormatString = "{0:F2} dB" });
            Add(d, new TimeFreqParameter { Key = "NdBResult", Value = -100.0, FormatString = "{0:A4}Hz" });

            // Peaks
            Add(d, new BooleanParameter { Key = "PeakTableState" });
            Add(d, new BooleanParameter { Key = "PeakListChanged" });
            var peakX = TimeFreqs("PeakListX", peaks, "{0:A6}Hz");
            var peakY = new AmplitudeParameterArray("PeakListY", peaks);
            for (int i = 0; i < peaks; i++)
            {
                peakX[i].Value = double.NaN;
                peakY[i].NanAllowed = true;
                peakY[i].Value = double.NaN;
            }
            Add(d, peakX);
            Add(d, peakY);
            Add(d, new BooleanParameter { Key = "PeakThreshLineState" });
            Add(d, new AmplitudeParameter { Key = "PeakThreshold", Value = -90.0, AmplitudeUnit = yUnit, Impedance = impedance, FormatString = "{0:F2} dBm" });
            Add(d, new BooleanParameter { Key = "PeakExcursionOn", Value = true });
            Add(d, new RelativeAmplitudeParameter { Key = "PeakExcursion", Value = 6.0, FormatString = "{0:F2} dB" });

            // Limits
            Add(d, new IntParameter { Key = "SelectedLimit", Value = 1 });
            Add(d, new BooleanParameter { Key = "LimitTest", Value = true });
            Add(d, Bools("LimitState", limits, false));
            Add(d, Bools("LimitUpper", limits, true));
            Add(d, Ints("LimitTrace", limits, i => 1));
            Add(d, new RelativeAmplitudeParameterArray("LimitMargin", limits));
            Add(d, new RelativeAmplitudeParameterArray("LimitYOffset", limits));
            Add(d, Lists("LimitFreqData", limits));
            Add(d, Lists("LimitAmplData", limits));
            Add(d, new BooleanParameter { Key = "LimitsTableEditorState" });
            d["LimitTableEditorControl"] = new TableEditorControl();

            // Amplitude corrections
            Add(d, new IntParameter { Key = "AmpcorSelected", Value = 1 });
            Add(d, new IntParameter { Key = "MPAdapterAmpcorSelected", Value = 1 });
            Add(d, new BooleanParameter { Key = "Multiport Adapter Used" });
            Add(d, new BooleanParameter { Key = "AmpcorTableEditorState" });
            Add(d, new BooleanParameter { Key = "MPAdapterAmpcorTableEditorState" });
            d["AmpcorTableEditorControl"] = new TableEditorControl();
            d["MPAAmpcorTableEditorControl"] = new TableEditorControl();
            foreach (string prefix in new[] { "Ampcor", "MPAdapterAmpcor" })
            {
                Add(d, Bools(prefix + "State", corrections, false));
                Add(d, Lists(prefix + "FreqData", corrections));
                Add(d, Lists(prefix + "AmplData", corrections));
            }

            // Display lines
            var displayLines = new AmplitudeParameterArray(DisplayLinesNameStrings.DefinedLineArray, lines);
            var freqLines = new FrequencyParameterArray(DisplayLinesNameStrings.FrequencyLineArray, lines);
            var timeLines = new TimeParameterArray(DisplayLinesNameStrings.TimeLineArray, lines);
            for (int i = 0; i < lines; i++)
            {
                displayLines[i].AmplitudeUnit = yUnit;
                displayLines[i].Impedance = impedance;
                displayLines[i].FormatString = "{0:F2} dBm";
                freqLines[i].FormatString = "{0:A10}Hz";
                timeLines[i].FormatString = "{0:A4}s";
            }
            Add(d, displayLines);
            Add(d, Bools(DisplayLinesNameStrings.DefinedLineStateArray, lines, false));
            Add(d, freqLines);
            Add(d, Bools(DisplayLinesNameStrings.FrequencyLineStateArray, lines, false));
            Add(d, timeLines);
            Add(d, Bools(DisplayLinesNameStrings.TimeLineStateArray, lines, false));
            Add(d, new AmplitudeParameter { Key = DisplayLinesNameStrings.PnoiseHorzLine, AmplitudeUnit = yUnit, Impedance = impedance });
            Add(d, new FrequencyParameter { Key = DisplayLinesNameStrings.PnoiseVertLine });
            Add(d, Bools(DisplayLinesNameStrings.PnoiseHorzVertStates, 2, false));
            Add(d, new DoubleParameterArray(DisplayLinesNameStrings.MainChVertDLFreqs, lines));
            Add(d, Bools(DisplayLinesNameStrings.MainChVertDLStates, lines, false));
            Add(d, new DoubleParameterArray(DisplayLinesNameStrings.SubChVertDLFreqs, lines));
            Add(d, Bools(DisplayLinesNameStrings.SubChVertDLStates, lines, false));
            Add(d, new DoubleParameter { Key = "Video Trigger Level", Value = -25.0, FormatString = "{0:F2} dBm" });

            // Frequency mask
            Add(d, Lists("FmtAbsFreqValues", 2));
            Add(d, Lists("FmtAbsAmplValues", 2));
            Add(d, new EnumParameter { Key = "FmtMaskType", Value = FmtMaskType.Spectral });
            Add(d, new EnumParameter { Key = "FmtTriggerMask", Value = FmtTriggerMask.Inside });
            Add(d, new BooleanParameter { Key = "FmtMaskOpacityPreview" });
            foreach (string mask in new[] { "Spectral", "Density" })
            {
                Add(d, new IntParameter { Key = "Fmt" + mask + "Red", Value = 255 });
                Add(d, new IntParameter { Key = "Fmt" + mask + "Green" });
                Add(d, new IntParameter { Key = "Fmt" + mask + "Blue" });
                Add(d, new IntParameter { Key = "Fmt" + mask + "Transparency", Value = 50 });
                Add(d, new IntParameter { Key = "Fmt" + mask + "EditorTransparency", Value = 50 });
                Add(d, new DoubleParameter { Key = "Fmt" + mask + "MaskHue" });
                Add(d, new DoubleParameter { Key = "Fmt" + mask + "MaskOpacity", Value = 50.0 });
                Add(d, new DoubleParameter { Key = "Fmt" + mask + "MaskEditorOpacity", Value = 50.0 });
            }

            // Gate and trigger
            Add(d, new BooleanParameter { Key = "GateView" });
            Add(d, new EnumParameter { Key = "GateMethod", Value = GateMethod.SWEPT });
            Add(d, new EnumParameter { Key = "GateControl", Value = GateControl.EDGE });
            Add(d, new TimeParameter { Key = "GateDelay", Value = 100e-6, FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "GateLength", Value = 200e-6, FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "GateMinFast", Value = 1e-6, FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "GateReference", FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "GateViewStartTime", FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "GateViewSweepTime", Value = 1e-3, FormatString = "{0:A4}s" });
            Add(d, new EnumParameter { Key = "TriggerSource", Value = TriggerSource.FreeRun });
            Add(d, new TimeParameter { Key = "Trigger Delay", FormatString = "{0:A4}s" });
            Add(d, new BooleanParameter { Key = "XAxisRelativeToTrigger" });

            // Trace zoom and zone span
            Add(d, new BooleanParameter { Key = "TraceZoom" });
            Add(d, new BooleanParameter { Key = "TraceZoomState" });
            Add(d, new BooleanParameter { Key = "TraceZoomWindowActive" });
            Add(d, new FrequencyParameter { Key = "TraceZoomCF", Value = 1e9, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "TraceZoomSpan", Value = 1e6, FormatString = "{0:A5}Hz" });
            Add(d, new TimeParameter { Key = "TraceZoomCenterTime", Value = 0.5e-3, FormatString = "{0:A4}s" });
            Add(d, new TimeParameter { Key = "TraceZoomTime", Value = 0.1e-3, FormatString = "{0:A4}s" });
            Add(d, new IntParameter { Key = "TraceZoomPoints", Value = 101 });
            Add(d, new BooleanParameter { Key = "ZoneSpanViewOn" });
            Add(d, new BooleanParameter { Key = "ZoneSpanZoomWindowOn" });
            Add(d, new FrequencyParameter { Key = "ZoneCenter", Value = 1e9, FormatString = "{0:A10}Hz" });
            Add(d, new FrequencyParameter { Key = "ZoneSpan", Value = 1e6, FormatString = "{0:A5}Hz" });

            // Measure at marker
            Add(d, new BooleanParameter { Key = "MAMWindow" });
            Add(d, new EnumParameter { Key = "MAMPosition", Value = LeftRight.Left });
            Add(d, new FrequencyParameter { Key = "MAMFrequency", Value = 1e9, FormatString = "{0:A10}Hz" });
            var mamDetector = new EnumParameterArray("MAMDetector", 3, DetectorMAM.PEAK);
            mamDetector[1].Value = DetectorMAM.QUASI_PEAK;
            mamDetector[2].Value = DetectorMAM.EMI_AVERAGE;
            Add(d, mamDetector);
            var mamValue = new AmplitudeParameterArray("MAMDetValue", 3);
            for (int i = 0; i < 3; i++)
            {
                mamValue[i].AmplitudeUnit = yUnit;
                mamValue[i].Impedance = impedance;
                mamValue[i].Value = -999;
                mamValue[i].FormatString = "{0:F2} dBm";
            }
            Add(d, mamValue);

            // Display
            Add(d, new EnumParameter { Key = "ViewType", Value = GpsaViewType.SpecAn });
            Add(d, new EnumParameter { Key = "Themes", Value = Themes.NormalDark });
            Add(d, new BooleanParameter { Key = "GraticuleState", Value = true });
            Add(d, new BooleanParameter { Key = "ScreenAnnotState", Value = true });
            Add(d, new BooleanParameter { Key = "SystemAnnotations", Value = true });
            Add(d, new BooleanParameter { Key = "TraceAnnotState", Value = true });
            Add(d, new BooleanParameter { Key = "SplitScreen" });

            // Real-time density picture
            Add(d, new BooleanParameter { Key = "DensityResultState", Value = true });
            Add(d, new DoubleParameter { Key = "HistogramHuePosition", Value = 100.0, FormatString = "{0:F1} %" });
            Add(d, new DoubleParameter { Key = "HistogramBottomHuePosition", FormatString = "{0:F1} %" });
            Add(d, new DoubleParameter { Key = "HistogramWeight", FormatString = "{0:F1}" });
            Add(d, new TimeParameter { Key = "Persistence", Value = 0.3, FormatString = "{0:A4}s" });
            Add(d, new BooleanParameter { Key = "MaxPersistence" });
            Add(d, new EnumParameter { Key = "RtsaColorPalette", Value = RtsaColorPalette.Cool });

            // The simulated signals at the input
            var signalFreq = new DoubleParameterArray("SimSignalFreq", 3);
            var signalLevel = new DoubleParameterArray("SimSignalLevel", 3);
            double[] freqs = { 1e9, 1.002e9, 0.9965e9 };
            double[] levels = { -20.0, -45.0, -60.0 };
            for (int i = 0; i < 3; i++)
            {
                signalFreq[i].Value = freqs[i];
                signalLevel[i].Value = levels[i];
            }
            Add(d, signalFreq);
            Add(d, signalLevel);
            AddSpectrogramState(d);
            return d;
        }

        private static void Add(DataDictionary d, IDataObject item)
        {
            d.Add(item);
        }

        private static BooleanParameterArray Bools(string key, int size, bool value)
        {
            var array = new BooleanParameterArray(key, size);
            for (int i = 0; i < size; i++)
            {
                array[i].Value = value;
            }
            return array;
        }

        private static IntParameterArray Ints(string key, int size, Func<int, int> value)
        {
            var array = new IntParameterArray(key, size);
            for (int i = 0; i < size; i++)
            {
                array[i].Value = value(i);
            }
            return array;
        }

        private static TimeFreqParameterArray TimeFreqs(string key, int size, string format)
        {
            var array = new TimeFreqParameterArray(key, size);
            for (int i = 0; i < size; i++)
            {
                array[i].FormatString = format;
                array[i].InternalUnit = format.EndsWith("Hz") ? TimeFrequencyUnit.Hz : TimeFrequencyUnit.S;
            }
            return array;
        }

        private static MarkerYParameterArray MarkerYs(string key, int size, IAmplitudeUnitParameter unit, IImpedanceParameter impedance)
        {
            var array = new MarkerYParameterArray(key, size);
            for (int i = 0; i < size; i++)
            {
                array[i].AmplitudeUnit = unit;
                array[i].Impedance = impedance;
                array[i].NanAllowed = true;
                array[i].Value = double.NaN;
                array[i].FormatString = "{0:F2} dBm";
            }
            return array;
        }

        private static ListParameterArray Lists(string key, int size)
        {
            var array = new ListParameterArray(key, size);
            for (int i = 0; i < size; i++)
            {
                array[i].Value = new ListValue(new double[0]);
            }
            return array;
        }
    }
}
