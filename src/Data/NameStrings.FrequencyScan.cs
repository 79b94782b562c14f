namespace Keysight.SA.Data
{
    /// <summary>
    /// Keys of the frequency-scan measurement's state: the report switches and header, the scan
    /// settings and the scan table ranges.
    /// </summary>
    public static partial class NameStrings
    {
        /// <summary>Report: header on/off.</summary>
        public static string MeasResultTraceHeaderState { get { return "MeasResultTraceHeaderState"; } }

        /// <summary>Report: settings section on/off.</summary>
        public static string MeasResultTraceSettingState { get { return "MeasResultTraceSettingState"; } }

        /// <summary>Report: trace data section on/off.</summary>
        public static string MeasResultTraceDataState { get { return "MeasResultTraceDataState"; } }

        /// <summary>Report: corrections section mode.</summary>
        public static string MeasResultAmpCorrMode { get { return "MeasResultAmpCorrMode"; } }

        /// <summary>Report: limits section mode.</summary>
        public static string MeasResultLimitMode { get { return "MeasResultLimitMode"; } }

        /// <summary>Report: screen image mode.</summary>
        public static string MeasResultScreenMode { get { return "MeasResultScreenMode"; } }

        /// <summary>Report: scan table section on/off.</summary>
        public static string MeasResultScanTableState { get { return "MeasResultScanTableState"; } }

        /// <summary>Report: final measurement section on/off.</summary>
        public static string MeasResultSignalListState { get { return "MeasResultSignalListState"; } }

        /// <summary>Report header: title.</summary>
        public static string TraceHeaderTitle { get { return "TraceHeaderTitle"; } }

        /// <summary>Report header: client.</summary>
        public static string TraceHeaderClient { get { return "TraceHeaderClient"; } }

        /// <summary>Report header: operator.</summary>
        public static string TraceHeaderOperator { get { return "TraceHeaderOperator"; } }

        /// <summary>Report header: product description.</summary>
        public static string TraceHeaderProductDesc { get { return "TraceHeaderProductDesc"; } }

        /// <summary>Report header: path of the logo image.</summary>
        public static string TraceHeaderLogo { get { return "TraceHeaderLogo"; } }

        /// <summary>Report header: title on/off.</summary>
        public static string TraceHeaderTitleState { get { return "TraceHeaderTitleState"; } }

        /// <summary>Report header: client on/off.</summary>
        public static string TraceHeaderClientState { get { return "TraceHeaderClientState"; } }

        /// <summary>Report header: operator on/off.</summary>
        public static string TraceHeaderOperatorState { get { return "TraceHeaderOperatorState"; } }

        /// <summary>Report header: product description on/off.</summary>
        public static string TraceHeaderProductDescState { get { return "TraceHeaderProductDescState"; } }

        /// <summary>Report header: logo on/off.</summary>
        public static string TraceHeaderLogoState { get { return "TraceHeaderLogoState"; } }

        /// <summary>Scan type.</summary>
        public static string ScanType { get { return "ScanType"; } }

        /// <summary>Number of scans.</summary>
        public static string NumberOfScans { get { return "NumberOfScans"; } }

        /// <summary>Frequencies of the trace points, in Hz.</summary>
        public static string TraceX { get { return "TraceX"; } }

        /// <summary>The traces, in dBm.</summary>
        public static string SpectrumTraceArray { get { return "SpectrumTraceArray"; } }

        /// <summary>Scan table: range on/off.</summary>
        public static string RangeState { get { return "RangeState"; } }

        /// <summary>Scan table: start frequency.</summary>
        public static string RangeStartFreq { get { return "RangeStartFreq"; } }

        /// <summary>Scan table: stop frequency.</summary>
        public static string RangeStopFreq { get { return "RangeStopFreq"; } }

        /// <summary>Scan table: resolution bandwidth.</summary>
        public static string RangeRBW { get { return "RangeRBW"; } }

        /// <summary>Scan table: step size.</summary>
        public static string RangeStep { get { return "RangeStep"; } }

        /// <summary>Scan table: dwell time.</summary>
        public static string RangeMeasTime { get { return "RangeMeasTime"; } }

        /// <summary>Scan table: scan time.</summary>
        public static string RangeScanTime { get { return "RangeScanTime"; } }

        /// <summary>Scan table: scan points.</summary>
        public static string RangeScanPoints { get { return "RangeScanPoints"; } }

        /// <summary>Scan table: auto step rule.</summary>
        public static string RangeAutoStepMode { get { return "RangeAutoStepMode"; } }

        /// <summary>Scan table: points per RBW.</summary>
        public static string RangePPRBW { get { return "RangePPRBW"; } }

        /// <summary>Scan table: log step percent.</summary>
        public static string RangeLogPercent { get { return "RangeLogPercent"; } }

        /// <summary>Scan table: attenuation.</summary>
        public static string RangeAtten { get { return "RangeAtten"; } }

        /// <summary>Scan table: internal preamp on/off.</summary>
        public static string RangeIntPreampState { get { return "RangeIntPreampState"; } }

        /// <summary>Scan table: internal preamp band.</summary>
        public static string RangeIntPreampBand { get { return "RangeIntPreampBand"; } }

        /// <summary>Scan table: RF input.</summary>
        public static string RangeInput { get { return "RangeInput"; } }

        /// <summary>Scan table: dwell or scan time control.</summary>
        public static string StepTimeControl { get { return "StepTimeControl"; } }

        /// <summary>Scan table: autorange on/off.</summary>
        public static string RangeAutorange { get { return "RangeAutorange"; } }

        /// <summary>Scan table: auto preamp on/off.</summary>
        public static string RangeAutoPreamp { get { return "RangeAutoPreamp"; } }

        /// <summary>Final measurement: autorange on/off.</summary>
        public static string FinalMeasAutoRange { get { return "FinalMeasAutoRange"; } }

        /// <summary>Final measurement: auto preamp on/off.</summary>
        public static string FinalMeasAutoPreamp { get { return "FinalMeasAutoPreamp"; } }
    }
}
