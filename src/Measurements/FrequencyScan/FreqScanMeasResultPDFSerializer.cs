/*
 * Renders a frequency-scan measurement result as a PDF report with PdfSharp, laying it out top to
 * bottom across as many pages as needed. The constructor binds the needed parameters from the data
 * dictionary once. DoExport then decides PASS/FAIL from the signal-list limit deltas, optionally
 * has a screen image saved through the SaveImage callback, and writes the header, settings, trace
 * data, corrections, limits, screen image, scan table and final-measurement sections, each gated
 * by its own report switch. All drawing helpers share the fields document, page, gfx and
 * yDimension; yDimension is the baseline of the next text line, and the helpers advance it and
 * start a new page near the bottom. CreateNewPDFPage must run before any helper draws, because it
 * creates page and gfx.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Agilent.SA.Data;
using Keysight.SA.Data;
using Agilent.SA.GpsaEngine;
using Agilent.SA.InstInterfaces;

using Agilent.SA.Vsa;
using Agilent.SA.Vsa.UIControl;
using Agilent.SA.Vsa.UI;
using Agilent.SA.Vsa.Mip;
using Agilent.SA.Types.DataList;

using PdfSharp.Pdf;
using PdfSharp.Drawing;

using Agilent.SA.Vsa.LTE.UI.ObjectModel;


namespace Agilent.SA.Measurements.FrequencyScan
{
    /// <summary>
    /// Derives from MeasResultSerializerBase and overrides DoExport and AddResults. DoExport
    /// rebuilds the layout state in the fields below: a new document, pageNumber back to 1, and
    /// yDimension reset by CreateNewPDFPage. The section counters and the logo width are recomputed
    /// only when their sections run.
    /// </summary>
    public class FreqScanMeasResultPDFSerializer : MeasResultSerializerBase
    {
        /// <summary>
        /// Dictionary that the constructor reads every parameter from.
        /// </summary>
        private IDataDictionary m_data;

        //Trace Settings
        private IBooleanParameter m_measResultTraceHeaderState;
        /// <summary>
        /// Report switches read by DoExport. The boolean states turn a section on or off. The
        /// correction and limit modes also set the detail: Off hides the section, OnFull adds units
        /// and point tables, and any other mode prints only the description and comment. The screen
        /// mode requests the screen image whenever it is not None.
        /// </summary>
        private IBooleanParameter m_measResultTraceSettingState;
        private IBooleanParameter m_measResultTraceDataState;
        private IEnumParameter m_measResultAmpCorrMode;
        private IEnumParameter m_measResultLimitMode;
        private IEnumParameter m_measResultScreenMode;
        private IBooleanParameter m_measResultScanTableState;
        private IBooleanParameter m_measResultSignalListState;
        /// <summary>
        /// Header text fields, each printed only when its matching state flag below is true. An
        /// empty client, operator or product description prints as '---'. The logo value is used as
        /// a file path.
        /// </summary>
        private IStringParameter m_traceHeaderTitle;
        private IStringParameter m_traceHeaderClient;
        private IStringParameter m_traceHeaderOperator;
        private IStringParameter m_traceHeaderProductDesc;
        private IStringParameter m_traceHeaderLogo;
        private IBooleanParameter m_traceHeaderTitleState;
        private IBooleanParameter m_traceHeaderClientState;
        private IBooleanParameter m_traceHeaderOperatorState;
        private IBooleanParameter m_traceHeaderProductDescState;
        private IBooleanParameter m_traceHeaderLogoState;
        /// <summary>
        /// Overall verdict printed in the header as PASS or FAIL; it is recomputed at the start of
        /// every DoExport.
        /// </summary>
        private bool m_testResult;

        //Settings
        private IBooleanParameter m_preselector;
        private IEnumParameter m_scanType;
        private IIntParameter m_numOfScans;

        private IRelativeAmplitudeParameter m_refLevelOffset;
        private IEnumParameter m_coupling;
        private IImpedanceParameter m_impedance;
        /// <summary>
        /// Detector for each trace, indexed 0..2 like the trace arrays; it is used only in the
        /// trace-data column headings.
        /// </summary>
        private IEnumParameterArray m_traceDet;
        /// <summary>
        /// Unit for the trace and limit values and for the Amplitude Unit lines. Trace and limit
        /// values are passed through YAxisConversion.ConvertFromDbm with this unit and m_impedance
        /// before printing.
        /// </summary>
        private IAmplitudeUnitParameter m_yAxisUnit;

        //Trace Data
        private IListParameterArray m_resultTraceArray;
        /// <summary>
        /// Shared frequency axis. Its length sets the number of rows in the trace table, and each
        /// trace list in m_resultTraceArray is read with the same row index.
        /// </summary>
        private IListParameter m_traceX;
        /// <summary>
        /// A trace gets a column only when both its update flag and its display flag are true.
        /// </summary>
        private IBooleanParameterArray m_traceUpdate;
        private IBooleanParameterArray m_traceDisplay;

        //Amplitud Correction
        private IBooleanParameterArray m_corrState;
        /// <summary>
        /// Six correction slots (indices 0..5) share this one antenna unit. Interpolation,
        /// description, comment and the X/Y point lists are read per slot. X values are divided by
        /// 1e6 and printed in MHz.
        /// </summary>
        private IEnumParameter m_corrAntennaUnit;
        private IEnumParameterArray m_corrInterpolate;
        private IListParameter m_corrDescription;
        private IListParameter m_corrComment;
        private IListParameterArray m_corrXData;
        private IListParameterArray m_corrYData;

        //Limits
        private IBooleanParameterArray m_limitDisplay;
        /// <summary>
        /// Six limit slots (0..5), and every array below is read by slot index. m_limitDisplay
        /// decides which slots are printed.
        /// </summary>
        private IEnumParameterArray m_limitControlInterpolate;
        private IEnumParameterArray m_limitAmplitudeInterpolate;
        private IBooleanParameterArray m_limitRelativeToCF;
        private IBooleanParameterArray m_limitRelativeToRL;

        /// <summary>
        /// The margin value is printed only when its state is on; otherwise the report shows 0.
        /// </summary>
        private IBooleanParameterArray m_limitMarginState;
        private IRelativeAmplitudeParameterArray m_limitMarginVal;

        /// <summary>
        /// The X offset is scaled by 1e-6 for the MHz axis; the Y offset is printed as stored.
        /// </summary>
        private ITimeFreqParameterArray m_limitXOffset;
        private IRelativeAmplitudeParameterArray m_limitYOffset;

        /// <summary>
        /// Point lists for each limit slot. X values are printed in MHz. Upper values are converted
        /// from dBm to m_yAxisUnit before printing.
        /// </summary>
        private IListParameterArray m_limitX;
        private IListParameterArray m_limitUpper;

        private IListParameter m_limitDescription;
        private IListParameter m_limitComment;

        //Ranges
        private IBooleanParameterArray m_rangeState;
        /// <summary>
        /// Ten scan-table range slots (0..9). A slot is printed only when its m_rangeState entry is
        /// on. m_stepTimeControl picks, for every row at once, between the dwell/step columns and
        /// the scan time/points columns.
        /// </summary>
        private IFrequencyParameterArray m_rangeStartFreq;
        private IFrequencyParameterArray m_rangeStopFreq;
        private IFrequencyParameterArray m_rangeRBW;
        private IFrequencyParameterArray m_rangeStep;
        private ITimeParameterArray m_rangeMeasTime;
        private ITimeParameterArray m_rangeScanTime;
        private IIntParameterArray m_rangeScanPoints;
        private IEnumParameterArray m_rangeAutoStepMode;
        private IIntParameterArray m_rangePPRBW;
        private IDoubleParameterArray m_rangeLogPercent;
        private IRelativeAmplitudeParameterArray m_rangeAtten;
        private IBooleanParameterArray m_rangePreampState;
        private IEnumParameterArray m_rangePreampBand;
        private IEnumParameterArray m_rangeInput;
        private IEnumParameter m_stepTimeControl;

        /// <summary>
        /// Per-range auto flags for the Autorange and Auto Preamp columns of the scan table.
        /// </summary>
        private IBooleanParameterArray m_rangeAutoRange;
        private IBooleanParameterArray m_rangeAutoPreamp;

        /// <summary>
        /// Final-measurement auto flags, printed as ON/OFF at the top of the Final Measurement
        /// section.
        /// </summary>
        private IBooleanParameter m_autoRange;
        private IBooleanParameter m_autoPreamp;

        //Final Measurement
        private IEnumParameterArray m_mamDetType;
        /// <summary>
        /// Three final detectors (0..2). Each has a type, a dwell time, and the number of the limit
        /// line that its delta column is labelled against.
        /// </summary>
        private ITimeParameterArray m_mamDetDwell;
        private IIntParameterArray m_mamDetLLine;

        //Final Measurement - Signal List
        private SAListParameter<double> m_freqList;
        /// <summary>
        /// Per-signal columns, each read by index 0..m_numberOfSignals-1. m_traceList holds a
        /// zero-based trace index, and a negative value is printed as '-'.
        /// </summary>
        private SAListParameter<int> m_traceList;

        /// <summary>
        /// Amplitude for each final detector, one list per detector. NaN marks a missing value and
        /// prints as '---'.
        /// </summary>
        private SAListParameter<double> m_det1ValueList;
        private SAListParameter<double> m_det2ValueList;
        private SAListParameter<double> m_det3ValueList;

        /// <summary>
        /// Delta of each detector reading to its limit line. A value above 0 fails the test and is
        /// printed in red. NaN neither fails nor turns red, because NaN &gt; 0 is false.
        /// </summary>
        private SAListParameter<double> m_det1LimitDeltaList;
        private SAListParameter<double> m_det2LimitDeltaList;
        private SAListParameter<double> m_det3LimitDeltaList;

        private SAListParameter<double> m_compositeAmpcorList;

        /// <summary>
        /// RBW value and its standard type, shown under the two RBW columns of the signal list.
        /// </summary>
        private SAListParameter<double> m_RBWList;
        private SAListParameter<SignalListEMCStd> m_RBWTypeList;

        /// <summary>
        /// Time of day and date of each signal. The date goes on the first row of the Time Stamp
        /// column and the time on the second.
        /// </summary>
        private SAListParameter<double> m_signalListTime;
        private SAListParameter<int> m_signalListDate;
        private SAListParameter<string> m_signalListComment;

        /// <summary>
        /// Number of rows in the signal list. It bounds both the pass/fail scan and the table loop,
        /// so every per-signal list is read at indices below this count.
        /// </summary>
        private IIntParameter m_numberOfSignals;

        /// <summary>
        /// LISN strings printed on the third row of each signal, under the three detector amplitude
        /// columns.
        /// </summary>
        private SAListParameter<string> m_listDet1LISNValue;
        private SAListParameter<string> m_listDet2LISNValue;
        private SAListParameter<string> m_listDet3LISNValue;
        /// <summary>
        /// Per-signal flag passed to EmiUtilities.GetLDeltaOrAmcorString when formatting the deltas
        /// and the composite correction.
        /// </summary>
        private SAListParameter<bool> _detAmptdUseAntUnitList;

        /// <summary>
        /// Left edge in points for text and rules. Full-width rules stop the same distance from the
        /// right edge.
        /// </summary>
        private const int XMARGIN = 30;
        /// <summary>
        /// Default space in points kept free at the page bottom by CheckIfNeedNewPage. It is also
        /// used as the 60-point column step of the final-detector table.
        /// </summary>
        private const int YMARGIN = 60;
        /// <summary>
        /// X position where PDFWriteField and PDFWriteFieldTable place the value column of the
        /// correction and limit tables.
        /// </summary>
        private const int XFIELD = 180;
        /// <summary>
        /// Width of the correction and limit tables; their right border is drawn at XMARGIN + 550 =
        /// 580.
        /// </summary>
        private const int AmpCorrLimitTableWidth = 550;
        /// <summary>
        /// Pixel size that the logo's smaller side is scaled to when either side exceeds it.
        /// </summary>
        private const int imageSize = 75;

        /// <summary>
        /// Callback given the temporary PNG path when a screen image is wanted. If it is null, no
        /// capture is requested or awaited, and the image section appears only if a file already
        /// exists at that path.
        /// </summary>
        public Action<string> SaveImage { get; set; }
        /// <summary>
        /// Number the next created page will carry. It is reset to 1 for each export, so the first
        /// page gets no page label.
        /// </summary>
        int pageNumber = 1;
        /// <summary>
        /// Width in points at which the logo is drawn; each logo draw overwrites it.
        /// </summary>
        double logoWidth = 100;

        /// <summary>
        /// Document, current page and graphics context shared by every drawing helper.
        /// CreateNewPDFPage replaces page and gfx together, so gfx always draws on the newest page.
        /// </summary>
        PdfSharp.Pdf.PdfDocument document;
        PdfSharp.Pdf.PdfPage page;
        XGraphics gfx;

        /// <summary>
        /// Thin pen for row separators and table borders; the thicker one closes a table.
        /// </summary>
        XPen Pen = new XPen(XColors.LightGray, 0.5);
        XPen LargePen = new XPen(XColors.LightGray, 1);

        /// <summary>
        /// Fonts by role: LargeBold for title lines, MediumBold for section titles, mediumRegular
        /// for body text, smallRegular for page labels and field data rows, xsmallRegular for table
        /// cells, and smallBold for table headings. mediumRegular also sets the line step of every
        /// writer.
        /// </summary>
        XFont LargeBold = new XFont("Arial", 20, XFontStyleEx.Bold);
        XFont MediumBold = new XFont("Arial", 15, XFontStyleEx.Bold);
        XFont mediumRegular = new XFont("Arial", 12, XFontStyleEx.Regular);
        XFont smallRegular = new XFont("Arial", 10, XFontStyleEx.Regular);
        XFont xsmallRegular = new XFont("Arial", 9, XFontStyleEx.Regular);
        XFont smallBold = new XFont("Arial", 10, XFontStyleEx.Bold);

        /// <summary>
        /// Baseline in points from the page top for the next text line. Every helper reads it, and
        /// most advance it. CreateNewPDFPage resets it to 70.
        /// </summary>
        int yDimension = YMARGIN;

        /// <summary>
        /// Counts of enabled traces, corrections, limits and ranges, recomputed when their sections
        /// run in DoExport. A count of zero makes that section print an 'all turned OFF' note
        /// instead of a table.
        /// </summary>
        int traceOnNum;
        int ampCorrNum;
        int limitsNum;
        int rangesNum;

        /// <summary>
        /// Parameter keys passed to the base constructor; the constructor pairs each one with a
        /// display name in NameConversionTable.
        /// </summary>
        static string[] m_signalListKeys =  new string[]
                                            {
                                                "Y Axis Unit",
                                                "MAMDetector",
                                                "MAM Limit For Delta"
                                            };

        /// <summary>
        /// Stores the dictionary, sets the file type, extension, filter, prefix and default folder,
        /// marks the format importable, then fetches each parameter object once. DoExport reads
        /// their Value at export time. Example: appName 'App' and measName 'Scan' give the initial
        /// directory App\data\Scan\MeasResult.
        /// </summary>
        public FreqScanMeasResultPDFSerializer(object measSyncRoot, DataDictionary data, string appName, string measName) : base(measSyncRoot, m_signalListKeys, data, appName, measName)
        {
            m_data = data;
            _fileHeader.FileType = "MeasResult";
            _fileExtension = "pdf";
            _fileNameFilter = "MeasResult(*.pdf)|*.pdf";
            FilePrefix = "MeasResult";
            _initialDirectory = appName + @"\data\" + measName + @"\MeasResult";
            _importable = true;

            // Keys here match m_signalListKeys; the second string is the display name paired with
            // each key.
            NameConversionTable.Add("Y Axis Unit", "Y Axis Unit");
            NameConversionTable.Add("MAMDetector", "Final Detector");
            NameConversionTable.Add("MAM Limit For Delta", "Detector Limit");

            //Trace Settings
            m_measResultTraceHeaderState = m_data.SafeGet<IBooleanParameter>(NameStrings.MeasResultTraceHeaderState); ;
            m_measResultTraceSettingState = m_data.SafeGet<IBooleanParameter>(NameStrings.MeasResultTraceSettingState); ;
            m_measResultTraceDataState = m_data.SafeGet<IBooleanParameter>(NameStrings.MeasResultTraceDataState); ;
            m_measResultAmpCorrMode = m_data.SafeGet<IEnumParameter>(NameStrings.MeasResultAmpCorrMode); ;
            m_measResultLimitMode = m_data.SafeGet<IEnumParameter>(NameStrings.MeasResultLimitMode); ;
            m_measResultScreenMode = m_data.SafeGet<IEnumParameter>(NameStrings.MeasResultScreenMode); ;
            m_measResultScanTableState = m_data.SafeGet<IBooleanParameter>(NameStrings.MeasResultScanTableState); ;
            m_measResultSignalListState = m_data.SafeGet<IBooleanParameter>(NameStrings.MeasResultSignalListState); ;
            // Header texts and their on/off flags are separate parameters, and DoExport tests each
            // flag before it reads the text.
            m_traceHeaderTitle = m_data.SafeGet<IStringParameter>(NameStrings.TraceHeaderTitle);
            m_traceHeaderClient = m_data.SafeGet<IStringParameter>(NameStrings.TraceHeaderClient);
            m_traceHeaderOperator = m_data.SafeGet<IStringParameter>(NameStrings.TraceHeaderOperator);
            m_traceHeaderProductDesc = m_data.SafeGet<IStringParameter>(NameStrings.TraceHeaderProductDesc);
            m_traceHeaderLogo = m_data.SafeGet<IStringParameter>(NameStrings.TraceHeaderLogo);
            m_traceHeaderTitleState = m_data.SafeGet<IBooleanParameter>(NameStrings.TraceHeaderTitleState);
            m_traceHeaderClientState = m_data.SafeGet<IBooleanParameter>(NameStrings.TraceHeaderClientState);
            m_traceHeaderOperatorState = m_data.SafeGet<IBooleanParameter>(NameStrings.TraceHeaderOperatorState);
            m_traceHeaderProductDescState = m_data.SafeGet<IBooleanParameter>(NameStrings.TraceHeaderProductDescState);
            m_traceHeaderLogoState = m_data.SafeGet<IBooleanParameter>(NameStrings.TraceHeaderLogoState);

            //Settings
            m_preselector = m_data.SafeGet<IBooleanParameter>("EMIPreselectorState"); ;
            m_scanType = m_data.SafeGet<IEnumParameter>(NameStrings.ScanType); ;
            m_numOfScans = m_data.SafeGet<IIntParameter>(NameStrings.NumberOfScans);
            // Several parameters are looked up by literal name rather than by NameStrings
            // constants, so each string must match the key as registered in the dictionary.
            m_refLevelOffset = m_data.SafeGet<IRelativeAmplitudeParameter>("ReferenceLevelOffset");
            m_coupling = m_data.SafeGet<IEnumParameter>("Input Coupling");
            m_impedance = m_data.SafeGet<IImpedanceParameter>("Impedance");
            m_traceDet = m_data.SafeGet<IEnumParameterArray>("Detector");
            m_yAxisUnit = m_data.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");

            //Trace Data
            m_traceX = m_data.SafeGet<SAListParameter<double>>(NameStrings.TraceX); ;
            // One amplitude list per trace. DoExport reads lists 0..2 with the same row index as
            // m_traceX.
            m_resultTraceArray = m_data.SafeGet<IListParameterArray>(NameStrings.SpectrumTraceArray);
            m_traceUpdate = m_data.SafeGet<IBooleanParameterArray>("Trace Update");
            m_traceDisplay = m_data.SafeGet<IBooleanParameterArray>("Trace Display");

            //Amplitud Correction
            m_corrState = m_data.SafeGet<IBooleanParameterArray>("AmpcorState");
            m_corrAntennaUnit = m_data.SafeGet<IEnumParameter>("AmpcorAntennaUnit");
            m_corrInterpolate = m_data.SafeGet<IEnumParameterArray>("AmpcorFreqInterpolate");
            m_corrDescription = m_data.SafeGet<IListParameter>("AmpcorDescription");
            m_corrComment = m_data.SafeGet<IListParameter>("AmpcorComment");
            m_corrXData = m_data.SafeGet<IListParameterArray>("AmpcorX");
            m_corrYData = m_data.SafeGet<IListParameterArray>("AmpcorY");

            //Limits
            m_limitControlInterpolate = m_data.SafeGet<IEnumParameterArray>("LimitControlInterpolate");
            m_limitAmplitudeInterpolate = m_data.SafeGet<IEnumParameterArray>("LimitAmplitudeInterpolate");
            m_limitRelativeToCF = m_data.SafeGet<IBooleanParameterArray>("LimitRelToCF");
            m_limitRelativeToRL = m_data.SafeGet<IBooleanParameterArray>("LimitRelToRL");

            m_limitMarginState = m_data.SafeGet<IBooleanParameterArray>("LimitMarginState");
            m_limitMarginVal = m_data.SafeGet<IRelativeAmplitudeParameterArray>("LimitMarginVal");

            m_limitXOffset = m_data.SafeGet<ITimeFreqParameterArray>("LimitXOffset");
            m_limitYOffset = m_data.SafeGet<IRelativeAmplitudeParameterArray>("LimitYOffset");

            m_limitX = m_data.SafeGet<IListParameterArray>("LimitX");
            m_limitUpper = m_data.SafeGet<IListParameterArray>("LimitUpper");
            m_limitDisplay = m_data.SafeGet<IBooleanParameterArray>("LimitDisplay");

            m_limitDescription = m_data.SafeGet<IListParameter>("LimitDescription");
            m_limitComment = m_data.SafeGet<IListParameter>("LimitComment");

            //Ranges
            m_rangeState = m_data.SafeGet<IBooleanParameterArray>(NameStrings.RangeState);
            m_rangeStartFreq = m_data.SafeGet<IFrequencyParameterArray>(NameStrings.RangeStartFreq);
            m_rangeStopFreq = m_data.SafeGet<IFrequencyParameterArray>(NameStrings.RangeStopFreq);
            m_rangeRBW = m_data.SafeGet<IFrequencyParameterArray>(NameStrings.RangeRBW);
            m_rangeStep = m_data.SafeGet<IFrequencyParameterArray>(NameStrings.RangeStep);
            m_rangeMeasTime = m_data.SafeGet<ITimeParameterArray>(NameStrings.RangeMeasTime);
            m_rangeScanTime = m_data.SafeGet<ITimeParameterArray>(NameStrings.RangeScanTime);
            m_rangeScanPoints = m_data.SafeGet<IIntParameterArray>(NameStrings.RangeScanPoints);
            m_rangeAutoStepMode = m_data.SafeGet<IEnumParameterArray>(NameStrings.RangeAutoStepMode);
            m_rangePPRBW = m_data.SafeGet<IIntParameterArray>(NameStrings.RangePPRBW);
            m_rangeLogPercent = m_data.SafeGet<IDoubleParameterArray>(NameStrings.RangeLogPercent);
            m_rangeAtten = m_data.SafeGet<IRelativeAmplitudeParameterArray>(NameStrings.RangeAtten);
            m_rangePreampState = m_data.SafeGet<IBooleanParameterArray>(NameStrings.RangeIntPreampState);
            m_rangePreampBand = m_data.SafeGet<IEnumParameterArray>(NameStrings.RangeIntPreampBand);
            m_rangeInput = m_data.SafeGet<IEnumParameterArray>(NameStrings.RangeInput);
            m_stepTimeControl = m_data.SafeGet<IEnumParameter>(NameStrings.StepTimeControl);

            m_rangeAutoRange = m_data.SafeGet<IBooleanParameterArray>(NameStrings.RangeAutorange);
            m_rangeAutoPreamp = m_data.SafeGet<IBooleanParameterArray>(NameStrings.RangeAutoPreamp);

            m_autoRange = m_data.SafeGet<IBooleanParameter>(NameStrings.FinalMeasAutoRange);
            m_autoPreamp = m_data.SafeGet<IBooleanParameter>(NameStrings.FinalMeasAutoPreamp);

            //Final Measurement
            m_mamDetType = m_data.SafeGet<IEnumParameterArray>("MAMDetector");
            m_mamDetDwell = m_data.SafeGet<ITimeParameterArray>("MAMDetDwell");
            // Fetched with the same 'MAM Limit For Delta' key that m_signalListKeys hands to the
            // base.
            m_mamDetLLine = m_data.SafeGet<IIntParameterArray>("MAM Limit For Delta");

            //Final Measurement - Signal List
            m_det1ValueList = m_data.SafeGet<SAListParameter<double>>("Signal List Det1 Amptd");
            m_det2ValueList = m_data.SafeGet<SAListParameter<double>>("Signal List Det2 Amptd");
            m_det3ValueList = m_data.SafeGet<SAListParameter<double>>("Signal List Det3 Amptd");

            m_det1LimitDeltaList = m_data.SafeGet<SAListParameter<double>>("Signal List Det1 Delta");
            m_det2LimitDeltaList = m_data.SafeGet<SAListParameter<double>>("Signal List Det2 Delta");
            m_det3LimitDeltaList = m_data.SafeGet<SAListParameter<double>>("Signal List Det3 Delta");

            m_compositeAmpcorList = m_data.SafeGet<SAListParameter<double>>("Signal List Composite Ampcor");

            m_freqList = m_data.SafeGet<SAListParameter<double>>("Signal List NFrequency");
            m_traceList = m_data.SafeGet<SAListParameter<int>>("Signal List Trace");
            m_RBWList = m_data.SafeGet<SAListParameter<double>>("Signal List RBW");
            m_RBWTypeList = m_data.SafeGet<SAListParameter<SignalListEMCStd>>("Signal List RBW Type");
            m_signalListTime = m_data.SafeGet<SAListParameter<double>>("Signal List Unsorted Time");
            m_signalListDate = m_data.SafeGet<SAListParameter<int>>("Signal List Unsorted Date");
            m_signalListComment = m_data.SafeGet<SAListParameter<string>>("Signal List Comment");

            m_numberOfSignals = m_data.SafeGet<IIntParameter>("Signal List Number Of Signal");

            m_listDet1LISNValue = m_data.SafeGet<SAListParameter<string>>("Signal List Det1 LISN");
            m_listDet2LISNValue = m_data.SafeGet<SAListParameter<string>>("Signal List Det2 LISN");
            m_listDet3LISNValue = m_data.SafeGet<SAListParameter<string>>("Signal List Det3 LISN");
            _detAmptdUseAntUnitList = m_data.SafeGet<SAListParameter<bool>>("Signal List Det Amptd Use Antenna Unit");
        }

        /// <summary>
        /// Turns the correction antenna unit into the text printed in the Antenna Unit field. None,
        /// and any value not listed, prints as 'None'.
        /// </summary>
        private string GetAntennaUnit(AntennaUnit ant)
        {
            switch (ant)
            {
                case AntennaUnit.None:
                    return "None";
                case AntennaUnit.dBuVm:
                    return "dBuV/m";
                case AntennaUnit.dBuAm:
                    return "dBuA/m";
                case AntennaUnit.dBpT:
                    return "dBpT";
                case AntennaUnit.dBG:
                    return "dBG";
                case AntennaUnit.dBuA:
                    return "dBuA";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Gives the short detector label used in the signal-list headings; for example, QPeak
        /// becomes 'QPD'. Any other value, including Off, gives an empty string, so callers test
        /// for Off first and print 'Off' themselves.
        /// </summary>
        private string GetDetectorColumnHeader(IEnumParameter detType)
        {
            switch ((DetectorMAM)detType.Value)
            {
                case DetectorMAM.Peak:
                    return "PEAK";
                case DetectorMAM.Sample:
                    return "SAMP";
                case DetectorMAM.Neg:
                    return "NEG";
                case DetectorMAM.Average:
                    return "AVG";
                case DetectorMAM.QPeak:
                    return "QPD";
                case DetectorMAM.EAverage:
                    return "EAVG";
                case DetectorMAM.RAverage:
                    return "RAVG";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Label for the amplitude unit in the settings, limit and final-measurement sections. Both
        /// dBuA and dBuAm print 'dBuA', dBuAPerM prints 'dBuA/m', and any unit not listed falls
        /// back to 'dBuV'.
        /// </summary>
        private string GetYAxisUnit(IAmplitudeUnitParameter unit)
        {
            switch (unit.Value)
            {
                case AntennaAmplitudeUnit.dBm:
                    return "dBm";
                case AntennaAmplitudeUnit.dBmV:
                    return "dBmV";
                case AntennaAmplitudeUnit.dBmA:
                    return "dBmA";
                case AntennaAmplitudeUnit.W:
                    return "W";
                case AntennaAmplitudeUnit.V:
                    return "V";
                case AntennaAmplitudeUnit.A:
                    return "A";
                case AntennaAmplitudeUnit.dBuV:
                    return "dBuV";
                case AntennaAmplitudeUnit.dBuA:
                case AntennaAmplitudeUnit.dBuAm:
                    return "dBuA";
                case AntennaAmplitudeUnit.dBuVm:
                    return "dBuV/m";
                case AntennaAmplitudeUnit.dBuAPerM:
                    return "dBuA/m";
                case AntennaAmplitudeUnit.dBT:
                    return "dBT";
                case AntennaAmplitudeUnit.dBG:
                    return "dBG";
                default:
                    return "dBuV";
            }
        }

        /// <summary>
        /// Adds a page, points gfx at it and restarts layout at y = 70. From the second page on, it
        /// draws 'Page N' in gray 80 points left of the right edge on that baseline. It then writes
        /// a blank line, which moves y to 87. pageNumber is incremented after the label, so the
        /// first call leaves it at 2 and the next page reads 'Page 2'.
        /// </summary>
        void CreateNewPDFPage()
        {
            page = document.AddPage();
            gfx = XGraphics.FromPdfPage(page);
            yDimension = 70;
            if (pageNumber != 1)
                PDFWritePageHeader("Page " + pageNumber.ToString(), smallRegular, (int)page.Width - 80, yDimension);
            PDFWriteLine("");
            pageNumber++;
        }

        /// <summary>
        /// Writes a field label at x = 35 without advancing, so the following PDFWriteField lands
        /// on the same baseline.
        /// </summary>
        void PDFWriteFieldTitle(string text)
        {
            PDFWriteLine(text, mediumRegular, false, 35, false, false);
        }

        /// <summary>
        /// Writes the field value at XFIELD and then advances one line, which ends the row begun by
        /// PDFWriteFieldTitle.
        /// </summary>
        void PDFWriteField(string text)
        {
            PDFWriteLine(text, mediumRegular, false, XFIELD, false, true);
        }

        /// <summary>
        /// Like PDFWriteField but in the smaller font, for point-data rows. The step is still 17
        /// points, because PDFWriteLine always steps by the medium font size.
        /// </summary>
        void PDFWriteFieldTable(string text)
        {
            PDFWriteLine(text, smallRegular, false, XFIELD, false, true);
        }

        /// <summary>
        /// Writes body text at the left margin and advances a line. A blank line requested while y
        /// is exactly 95 is dropped. Every other call, blank or not, moves down 17 points and may
        /// start a new page.
        /// </summary>
        void PDFWriteLine(string text)
        {
            if (yDimension == 95 && text == "")
                return;

            PDFWriteLine(text, mediumRegular, false, XMARGIN, false, true);
        }

        /// <summary>
        /// Draws a bold header cell at the given x without advancing, so a caller can place a whole
        /// header row on one baseline.
        /// </summary>
        void PDFWriteScanTableHeader(string text, int indent)
        {
            PDFWriteLine(text, smallBold, false, indent, false, false);
        }

        /// <summary>
        /// Fills a background band starting 10 points above the current baseline. It is size points
        /// wide and, for each header line, the bold font height plus 5 points tall. It is drawn
        /// before the header text so the text sits on top of it.
        /// </summary>
        void PDFHighlightScanTableHeader(XBrush brush, int xIndent, int size, int line)
        {
            gfx.DrawRectangle(brush, xIndent, yDimension - 10, size, smallBold.Height * line + (line * 5));
        }

        /// <summary>
        /// Draws one table cell without advancing. failValue turns the text red, which the signal
        /// list uses for positive limit deltas. Callers move y themselves once a row is complete.
        /// </summary>
        void PDFWriteScanTable(string text, int indent, bool failValue = false)
        {
            if (failValue == true)
                PDFWriteLine(text, xsmallRegular, false, indent, false, false, XBrushes.Red);
            else
                PDFWriteLine(text, xsmallRegular, false, indent, false, false);
        }

        /// <summary>
        /// Title line in large bold. It adds 5 extra points on top of the usual 17-point step.
        /// </summary>
        void PDFWriteTitle(string text)
        {
            PDFWriteLine(text, LargeBold, false, XMARGIN, false, true);
            yDimension += 5;
        }

        /// <summary>
        /// Section heading; like PDFWriteTitle, it adds 5 points after the normal line step.
        /// </summary>
        void PDFWriteSectionTitle(string text)
        {
            PDFWriteLine(text, MediumBold, false, XMARGIN, false, true);
            yDimension += 5;
        }

        /// <summary>
        /// Full-width thin rule 3 points above the baseline, followed by 5 points of space. It
        /// separates rows of the scan table and the signal list.
        /// </summary>
        void PDFDrawLine()
        {
            gfx.DrawLine(Pen, XMARGIN, yDimension - 3, page.Width - XMARGIN, yDimension - 3);
            yDimension += 5;
        }

        /// <summary>
        /// Thicker full-width rule that closes the scan table and the signal list.
        /// </summary>
        void PDFDrawThickLine()
        {
            gfx.DrawLine(LargePen, XMARGIN, yDimension - 3, page.Width - XMARGIN, yDimension - 3);
            yDimension += 5;
        }

        /// <summary>
        /// Separator of the given length from the left margin, 10 points above the baseline. It
        /// does not move y, so the next text row sits just below it.
        /// </summary>
        void PDFDrawLine(int length)
        {
            gfx.DrawLine(Pen, XMARGIN, yDimension - 10, XMARGIN + length, yDimension - 10);
        }

        /// <summary>
        /// Row separator for the final-detector table, 8 points above the baseline. It adds a
        /// 2-point advance, so together with the 10 added per row, the rows end up 12 points apart.
        /// </summary>
        void PDFDrawFMLine(int length)
        {
            gfx.DrawLine(Pen, XMARGIN, yDimension - 8, XMARGIN + length, yDimension - 8);
            yDimension += 2;
        }

        /// <summary>
        /// Thin segment in absolute page coordinates, used for the vertical borders of the
        /// correction and limit tables.
        /// </summary>
        void PDFDrawLine(int xStart, int yStart, int xStop, int yStop)
        {
            gfx.DrawLine(Pen, xStart, yStart, xStop, yStop);
        }

        /// <summary>
        /// Thick closing rule for the trace table, placed like PDFDrawLine(int) and without moving
        /// y.
        /// </summary>
        void PDFDrawThickLine(int length)
        {
            gfx.DrawLine(LargePen, XMARGIN, yDimension - 10, XMARGIN + length, yDimension - 10);
        }

        /// <summary>
        /// Thick closing rule for the final-detector table, 5 points above the baseline, with no
        /// advance.
        /// </summary>
        void PDFDrawFMThickLine(int length)
        {
            gfx.DrawLine(LargePen, XMARGIN, yDimension - 5, XMARGIN + length, yDimension - 5);
        }

        /// <summary>
        /// Gray label drawn at the current yDimension, used for the page number.
        /// </summary>
        void PDFWritePageHeader(string text, XFont font, int xIndent, int yDimentsion)
        {
            gfx.DrawString(text, font, XBrushes.Gray, xIndent, yDimension);
        }

        /// <summary>
        /// Black-text overload that the other writers pass through.
        /// </summary>
        void PDFWriteLine(string text, XFont font, bool highlightTitle, int xIndent, bool drawLine, bool nextLine)
        {
            PDFWriteLine(text, font, highlightTitle, xIndent, drawLine, nextLine, XBrushes.Black);
        }

        /// <summary>
        /// Core text writer. It can shade a 150 x 12 box behind the text and can draw a full-width
        /// rule 5 points below the baseline, which adds 10 points. When nextLine is true, it steps
        /// by the medium font size plus 5, which is 17 points whatever font was drawn, and then
        /// checks for a page break. A break can only follow a line that advances.
        /// </summary>
        void PDFWriteLine(string text, XFont font, bool highlightTitle, int xIndent, bool drawLine, bool nextLine, XBrush xBrushes)
        {
            if (highlightTitle)
                gfx.DrawRectangle(XBrushes.LightGray, xIndent, yDimension - 10, 150, 12);

            gfx.DrawString(text, font, xBrushes, xIndent, yDimension);

            if (drawLine)
            {
                gfx.DrawLine(Pen, XMARGIN, yDimension + 5, page.Width - XMARGIN, yDimension + 5);
                yDimension += 10;
            }
            if (nextLine)
            {
                yDimension += (int)mediumRegular.Size + 5;
                CheckIfNeedNewPage();
            }
        }

        /// <summary>
        /// Page-break check with the default 60-point bottom reserve.
        /// </summary>
        void CheckIfNeedNewPage()
        {
            CheckIfNeedNewPage(YMARGIN);
        }

        /// <summary>
        /// Starts a new page once fewer than minHeight points remain below the baseline. Callers
        /// pass larger values before blocks that should start together. For example, with 400 on an
        /// 842-point-tall page, a new page begins once y reaches 442.
        /// </summary>
        void CheckIfNeedNewPage(int minHeight)
        {
            if (yDimension >= page.Height - minHeight)
                CreateNewPDFPage();
        }

        /// <summary>
        /// Builds the whole report and saves it to path. Sections run in a fixed order and share
        /// yDimension, so each one starts where the previous one ended. Each outline bookmark
        /// points at the page that is current when its section begins. Returns true once the
        /// document is saved.
        /// </summary>
        protected override bool DoExport(string path, int idx)
        {
            // Starts at PASS and switches to FAIL at the first signal with a positive delta on any
            // of the three detectors. NaN never fails. Example: deltas -3.2, NaN and 0.0 pass; 0.4
            // on detector 2 fails and stops the scan.
            m_testResult = true;

            for (int i = 0; i < m_numberOfSignals.Value; i++)
            {
                if (m_det1LimitDeltaList.Value[i] > 0.0 || m_det2LimitDeltaList.Value[i] > 0.0|| m_det3LimitDeltaList.Value[i] > 0.0)
                {
                    m_testResult = false;
                    break;
                }
            }

            // Creates the target folder if needed and ends it with a separator, so the temporary
            // image path can be built by plain concatenation.
            string folder = Path.GetDirectoryName(path);

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;

            #region Screen Image

            // Temporary capture file in the report folder; it is deleted after being placed in the
            // PDF.
            string imageName = folder + "screenImage.png";

            if ((MeasResultScreenMode)m_measResultScreenMode.Value != MeasResultScreenMode.None)
            {
                // The localized saving message and any popup advisory are cleared before the
                // capture and posted again once the wait ends, so they are absent while the image
                // is taken.
                ISAResourceManagerFactory mgrFactory = InstrumentServiceProvider.GetService<ISAResourceManagerFactory>();
                ISAResourceManager mgr = mgrFactory.GetResourceManager("BaseInstrument");
                string messageName = mgr.GetMessage("SaveRecall.Saving");

                IMessageService messageService =
                InstrumentServiceProvider.GetService<IMessageService>();
                messageService.ClearAdvisoryMsg(messageName);
                messageService.ClearPopupAdvisoryMsg();

                if (SaveImage != null)
                {
                    SaveImage(imageName);
                }

                DateTime ts = DateTime.Now;

                bool imageFileReady;
                // SaveImage may write the file asynchronously, so the file is polled every 250 ms
                // for at most 5 minutes; with no SaveImage nothing is awaited. If it never
                // appears, export carries on without the Screen Image section.
                do
                {
                    imageFileReady = File.Exists(imageName);
                    System.Threading.Thread.Sleep(250);
                }
                while (imageFileReady == false && SaveImage != null && (DateTime.Now - ts).TotalMinutes < 5.0);

                messageService.PostAdvisoryMsg(messageName);
                messageService.PostPopupAdvisoryMsg(messageName);
            }

            #endregion Screen Image

            // A fresh document for each export; pageNumber is reset so the first page carries no
            // page label.
            document = new PdfSharp.Pdf.PdfDocument();
            document.Info.Title = "Created by Keysight Technologies";
            pageNumber = 1;

            // Creates page and gfx, which every drawing helper below depends on.
            CreateNewPDFPage();

            //Report Document Bookmarks
            PdfOutline outlinefirst = document.Outlines.Add("Test Report", page, true, PdfOutlineStyle.Regular, XColors.Black);

            // Header block: optional logo, title lines, the current date and time in the full
            // format, optional client, operator and product lines, and the verdict.
            if (m_measResultTraceHeaderState.Value == true)
            {
                // The logo is drawn only if it is enabled and its path names an existing file.
                if (m_traceHeaderLogoState.Value == true && m_traceHeaderLogo.Value != "" && File.Exists(m_traceHeaderLogo.Value))
                {
                    // When either side exceeds 75 pixels, the smaller side is scaled to 75 and the
                    // other side follows; 300 x 150 gives ratio 2 and draws at 150 x 75. A scaled
                    // width of 500 or more is capped at 300 while the height keeps its scaled
                    // value, so 1200 x 100 draws at 300 x 75. Images no larger than 75 on both
                    // sides keep ratio 1.
                    double ratio = 1;

                    // Needs 400 points free so the logo and the header lines below it start on the
                    // same page.
                    CheckIfNeedNewPage(400);
                    XImage img = XImage.FromFile(m_traceHeaderLogo.Value);

                    if (img.PixelHeight > imageSize || img.PixelWidth > imageSize)
                    {
                        if (img.PixelHeight > img.PixelWidth)
                            ratio = img.PixelWidth / (double)imageSize;
                        else
                            ratio = img.PixelHeight / (double)imageSize;
                    }
                    if ((img.PixelWidth / ratio) >= 500)
                        logoWidth = 300;
                    else
                        logoWidth = img.PixelWidth / ratio;

                    gfx.DrawImage(img, XMARGIN, yDimension, logoWidth, img.PixelHeight / ratio);
                    gfx.SmoothingMode = XSmoothingMode.HighQuality;
                    // Moves below the logo by its drawn height before the following text.
                    yDimension += (int)(img.PixelHeight / ratio);
                    img.Dispose();
                    PDFWriteLine("");
                    PDFWriteLine("");
                }

                if (m_traceHeaderTitleState.Value == true)
                {
                    // The title can be split into several lines by LinkedListUtils.SplitOnLength,
                    // and each line is written in the large title font.
                    List<string> titleLines = LinkedListUtils.SplitOnLength(m_traceHeaderTitle.Value.ToString());
                    foreach (string s in titleLines)
                        PDFWriteTitle(s);
                }

                PDFWriteLine(DateTime.Now.ToString("F"));

                if (m_traceHeaderClientState.Value == true)
                    PDFWriteLine("Client: " + (m_traceHeaderClient.Value.ToString() == "" ? "---" : m_traceHeaderClient.Value.ToString()));

                if (m_traceHeaderOperatorState.Value == true)
                    PDFWriteLine("Operator: " + (m_traceHeaderOperator.Value.ToString() == "" ? "---" : m_traceHeaderOperator.Value.ToString()));

                if (m_traceHeaderProductDescState.Value == true)
                    PDFWriteLine("Product description: " + (m_traceHeaderProductDesc.Value.ToString() == "" ? "---" : m_traceHeaderProductDesc.Value.ToString()));

                // Verdict computed at the top of DoExport.
                PDFWriteLine("Test Result: " + (m_testResult ? "PASS" : "FAIL"));

                PDFWriteLine("");
            }

            // Settings summary, one bullet line per setting.
            if (m_measResultTraceSettingState.Value == true)
            {
                outlinefirst.Outlines.Add("Settings", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Settings");
                PDFWriteLine("· Preselector = " + (m_preselector.Value ? "ON" : "OFF"));
                PDFWriteLine("· Scan Type = " + m_scanType.Value.ToString());
                PDFWriteLine("· Number of Scans = " + m_numOfScans.Value.ToString());
                PDFWriteLine("· Y Axis Unit = " + GetYAxisUnit(m_yAxisUnit));
                PDFWriteLine("· Ref Level Offset = " + m_refLevelOffset.FormattedValue);
                PDFWriteLine("· Coupling = " + m_coupling.Value);
                PDFWriteLine("· Input Z Correction = " + m_impedance.Value + " ohm");

                PDFWriteLine("");
            }

            // Trace table: one row per point of m_traceX, with a Frequency column and one column
            // per trace that is both updating and displayed.
            if (m_measResultTraceDataState.Value == true)
            {
                outlinefirst.Outlines.Add("Trace Data", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Trace Data");

                // Check if any trace is displayed
                bool[] traceOn = new bool[3];
                 // Counts the enabled traces; the count picks the table width from the width array
                 // below.
                 traceOnNum = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (m_traceUpdate[i].Value && m_traceDisplay[i].Value)
                    {
                        traceOn[i] = true;
                        traceOnNum++;
                    }
                    else
                        traceOn[i] = false;
                }

                // With no enabled trace, a note replaces the table.
                if (traceOnNum == 0)
                {
                    PDFWriteLine("All Traces are turned OFF.");
                    PDFWriteLine("");
                    PDFWriteLine("");
                }
                else
                {
                    // Reserves 150 points so the header and the first rows start together.
                    CheckIfNeedNewPage(150);

                    // Layout: Frequency sits at x 30, the first shown trace 100 points further
                    // right, and each further shown trace 120 beyond that. Table width by the
                    // number of shown traces is 180, 300 or 420. Example: with traces 1 and 3
                    // shown, columns sit at 30, 130 and 250 and the table is 300 wide.
                    int[] width = new int[] { 180, 300, 420 };
                    int indent = XMARGIN;
                    int[] lineSpace = new int[] { 100, 120, 120 };

                    PDFHighlightScanTableHeader(XBrushes.LightGray, XMARGIN, width[traceOnNum - 1], 1);
                    PDFWriteScanTableHeader("Frequency", indent);
                    if (traceOn[0] == true) PDFWriteScanTableHeader("Trace 1 = " + m_traceDet[0].Value.ToString(), indent += lineSpace[0]);
                    if (traceOn[1] == true) PDFWriteScanTableHeader("Trace 2 = " + m_traceDet[1].Value.ToString(), indent += lineSpace[1]);
                    if (traceOn[2] == true) PDFWriteScanTableHeader("Trace 3 = " + m_traceDet[2].Value.ToString(), indent += lineSpace[2]);
                    // Extra 5 points under the shaded header, before the blank line that steps to
                    // the first data row.
                    yDimension += 5;
                    PDFWriteLine("");

                    // Per row: a thin separator above every row but the first, then the frequency
                    // and each shown trace value. Trace values are converted from dBm to the Y
                    // axis unit with the input impedance. A blank line then advances and may break
                    // the page.
                    for (int line = 0; line < m_traceX.Value.Length; line++)
                    {
                        indent = XMARGIN;
                        if (line != 0) PDFDrawLine(width[traceOnNum - 1]);

                        string contentValue;
                        PDFWriteScanTable(m_traceX.Value[line].ToString(), indent, false);
                        if (traceOn[0] == true)
                        {
                            double value = YAxisConversion.ConvertFromDbm((float)m_resultTraceArray[0].Value[line], m_yAxisUnit, m_impedance);
                            contentValue = value.ToString();
                            PDFWriteScanTable(contentValue, indent += lineSpace[0], false);
                        }
                        if (traceOn[1] == true)
                        {
                            double value = YAxisConversion.ConvertFromDbm((float)m_resultTraceArray[1].Value[line], m_yAxisUnit, m_impedance);
                            contentValue = value.ToString();
                            PDFWriteScanTable(contentValue, indent += lineSpace[1], false);
                        }
                        if (traceOn[2] == true)
                        {
                            double value = YAxisConversion.ConvertFromDbm((float)m_resultTraceArray[2].Value[line], m_yAxisUnit, m_impedance);
                            contentValue = value.ToString();
                            PDFWriteScanTable(contentValue, indent += lineSpace[2], false);
                        }
                        PDFWriteLine("");
                    }
                    // Thick rule under the last row, the same width as the header band.
                    PDFDrawThickLine(width[traceOnNum - 1]);
                    PDFWriteLine("");
                }
            }

            // Corrections section, shown for any mode except Off; OnFull adds units, interpolation
            // and the point list.
            if ((MeasResultAmpCorrMode)m_measResultAmpCorrMode.Value != MeasResultAmpCorrMode.Off)
            {
                outlinefirst.Outlines.Add("Corrections", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Corrections");

                // Check if Any Ampcor is turned ON
                bool[] ampCorrOn = new bool[6];
                // Counts the enabled correction slots among the six.
                ampCorrNum = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (m_corrState[i].Value)
                    {
                        ampCorrOn[i] = true;
                        ampCorrNum++;
                    }
                    else
                        ampCorrOn[i] = false;
                }

                if (ampCorrNum == 0)
                {
                    PDFWriteLine("All Corrections are turned OFF.");
                    PDFWriteLine("");
                    PDFWriteLine("");
                }
                else
                {
                    for (int index = 0; index < 6; index++)
                    {
                        if (ampCorrOn[index])
                        {
                            // Space to keep free before each correction: 50 points, or 150 when
                            // the full table with its data follows.
                            int yLoc = 50;
                            if ((MeasResultAmpCorrMode)m_measResultAmpCorrMode.Value == MeasResultAmpCorrMode.OnFull)
                                yLoc = 150;
                            CheckIfNeedNewPage(yLoc);

                            PDFWriteLine("Correction" + (index + 1).ToString());
                            // Top of the table frame, 10 points above the current baseline. The
                            // vertical borders drawn after the rows run from here down to the last
                            // row.
                            int startOfTableY = yDimension - 10;
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteFieldTitle("Description");
                            PDFWriteField(m_corrDescription.Value[index].ToString() == "" ? "---" : m_corrDescription.Value[index].ToString());
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteFieldTitle("Comment");
                            PDFWriteField(m_corrComment.Value[index].ToString() == "" ? "---" : m_corrComment.Value[index].ToString());
                            if ((MeasResultAmpCorrMode)m_measResultAmpCorrMode.Value == MeasResultAmpCorrMode.OnFull)
                            {
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Frequency unit");
                                PDFWriteField("MHz");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Antenna Unit");
                                PDFWriteField(GetAntennaUnit((AntennaUnit)m_corrAntennaUnit.Value));
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Frequency Interpolation");
                                PDFWriteField(m_corrInterpolate[index].Value.ToString());
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Data");
                                // Point lists for this slot. X is divided by 1e6 and written as
                                // 'freq,value' with no space, so 30000000 and 12.5 print as
                                // '30,12.5'.
                                double[] XData = (double[])m_corrXData[index].Value.ToArray();
                                double[] YData = (double[])m_corrYData[index].Value.ToArray();

                                for (int i = 0; i < XData.Length; i++)
                                {
                                    double freqMHz = XData[i] / 1e6;
                                    PDFWriteFieldTable(freqMHz.ToString() + "," + YData[i].ToString());

                                }
                            }
                            // Vertical borders at x 30, 170 and 580 frame the left side, the gap
                            // between labels and values, and the right side. A bottom rule at the
                            // last row follows.
                            PDFDrawLine(XMARGIN, startOfTableY, XMARGIN, yDimension - 10);
                            PDFDrawLine(170, startOfTableY, 170, yDimension - 10);
                            PDFDrawLine(AmpCorrLimitTableWidth + XMARGIN, startOfTableY, AmpCorrLimitTableWidth + XMARGIN, yDimension - 10);
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteLine("");
                        }
                    }
                    PDFWriteLine("");
                }
            }
            // Limits section; OnFull adds type, units, interpolation, X/Y control, margin, offsets
            // and the point list.
            if ((MeasResultLimitMode)m_measResultLimitMode.Value != MeasResultLimitMode.Off)
            {
                outlinefirst.Outlines.Add("Limits", page, true, PdfOutlineStyle.Bold);
                PDFWriteSectionTitle("Limits");

                // Check if any limit is displayed
                bool[] limitDisp = new bool[6];
                // Counts the displayed limit slots among the six.
                limitsNum = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (m_limitDisplay[i].Value)
                    {
                        limitDisp[i] = true;
                        limitsNum++;
                    }
                    else
                        limitDisp[i] = false;
                }

                if (limitsNum == 0)
                {
                    PDFWriteLine("All limits are turned OFF.");
                    PDFWriteLine("");
                    PDFWriteLine("");
                }
                else
                {
                    for (int index = 0; index < 6; index++)
                    {
                        if (limitDisp[index])
                        {
                            // Space to keep free before each limit: 50 points for a summary entry,
                            // 360 for the full table.
                            int yLoc = 50;
                            if ((MeasResultLimitMode)m_measResultLimitMode.Value == MeasResultLimitMode.OnFull)
                                yLoc = 360;

                            CheckIfNeedNewPage(yLoc);

                            PDFWriteLine("Limit " + (index + 1).ToString());
                            int startOfTableY = yDimension - 10;
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteFieldTitle("Description");
                            PDFWriteField(m_limitDescription.Value[index].ToString() == "" ? "---" : m_limitDescription.Value[index].ToString());
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteFieldTitle("Comment");
                            PDFWriteField(m_limitComment.Value[index].ToString() == "" ? "---" : m_limitComment.Value[index].ToString());
                            if ((MeasResultLimitMode)m_measResultLimitMode.Value == MeasResultLimitMode.OnFull)
                            {
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Type");
                                // Printed as Upper in every case, because only the upper point
                                // list is read.
                                PDFWriteField("Upper");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("X Axis Unit");
                                PDFWriteField("MHz");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Amplitude Unit");
                                PDFWriteField(GetYAxisUnit(m_yAxisUnit));
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Frequency Interpolation");
                                PDFWriteField(m_limitControlInterpolate[index].Value.ToString());
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Amplitude Interpolation");
                                PDFWriteField(m_limitAmplitudeInterpolate[index].Value.ToString());
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("X Control");
                                // Relative or Fixed comes from the relative-to-center-frequency
                                // flag for X and the relative-to-reference-level flag for Y.
                                PDFWriteField(m_limitRelativeToCF[index].Value ? "Relative" : "Fixed");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Y Control");
                                PDFWriteField(m_limitRelativeToRL[index].Value ? "Relative" : "Fixed");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Margin");
                                double fixedValD;
                                if (m_limitMarginState[index].Value == true)
                                {
                                    fixedValD = m_limitMarginVal[index].Value;
                                    PDFWriteField(fixedValD.ToString());
                                }
                                else
                                    PDFWriteField("0");
                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("X Offset");
                                // Scaled by 1e-6 to match the MHz axis; 1500000 prints as 1.5.
                                fixedValD = m_limitXOffset[index].Value * 1e-6;
                                PDFWriteField(fixedValD.ToString());
                                PDFWriteFieldTitle("Y Offset");
                                fixedValD = m_limitYOffset[index].Value;
                                PDFWriteField(fixedValD.ToString());

                                PDFDrawLine(AmpCorrLimitTableWidth);
                                PDFWriteFieldTitle("Data");
                                double[] XData = (double[])m_limitX[index].Value.ToArray();
                                double[] YData = (double[])m_limitUpper[index].Value.ToArray();

                                // A copy of the raw values is kept before YData is converted in
                                // place from dBm to the Y axis unit, so the comparison with 1000
                                // below uses the unconverted value.
                                double[] YDataStored = (double[])YData.Clone();
                                YAxisConversion.ConvertFromDbm(YData, m_yAxisUnit, m_impedance);

                                // Points whose raw value is exactly 1000 are not printed, and a
                                // consecutive run of them yields one blank row. Raw values 40,
                                // 1000, 1000, 35 therefore print as a row, one blank row, then a
                                // row. An empty list prints a single blank row.
                                bool notCoupled = false;

                                if (XData.Length > 0)
                                {
                                    for (int i = 0; i < XData.Length; i++)
                                    {
                                        if (YDataStored[i] == 1000)
                                        {
                                            if (notCoupled == false)
                                            {
                                                notCoupled = true;
                                                PDFWriteFieldTable("");
                                            }
                                        }
                                        else
                                        {
                                            double freqMHz = XData[i] * 1e-6;
                                            // Written as 'freq, value' with the frequency in MHz
                                            // and the converted amplitude.
                                            PDFWriteFieldTable(freqMHz.ToString() + ", " + YData[i].ToString());
                                            notCoupled = false;
                                        }
                                    }
                                }
                                else
                                    PDFWriteFieldTable("");
                            }
                            // Same frame as the correction tables: borders at x 30, 170 and 580,
                            // then a bottom rule.
                            PDFDrawLine(XMARGIN, startOfTableY, XMARGIN, yDimension - 10);
                            PDFDrawLine(170, startOfTableY, 170, yDimension - 10);
                            PDFDrawLine(AmpCorrLimitTableWidth + XMARGIN, startOfTableY, AmpCorrLimitTableWidth + XMARGIN, yDimension - 10);
                            PDFDrawLine(AmpCorrLimitTableWidth);
                            PDFWriteLine("");
                        }
                    }
                    PDFWriteLine("");
                }
            }

            // Placed only when a screen mode is set and the capture file exists; if the wait timed
            // out, the section is left out. The 400-point reserve gives the heading and image a
            // fresh page when space is short.
            if ((MeasResultScreenMode)m_measResultScreenMode.Value != MeasResultScreenMode.None && File.Exists(imageName))
            {
                CheckIfNeedNewPage(400);
                outlinefirst.Outlines.Add("Screen Image", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Screen Image");
                GC.Collect();
                GC.WaitForPendingFinalizers();

                XImage screenImage = XImage.FromFile(imageName);
                // Stretched to the full content width and a fixed 400-point height regardless of
                // the capture's proportions; y then moves past it by 400.
                gfx.DrawImage(screenImage, XMARGIN, yDimension, page.Width - XMARGIN * 2, 400);
                screenImage.Dispose();

                yDimension += 400;
                PDFWriteLine("");
                PDFWriteLine("");
                PDFWriteLine("");

                // Removes the temporary capture so only the PDF remains in the folder.
                if (File.Exists(imageName))
                    File.Delete(imageName);
            }

            // Scan table: one row per enabled range out of ten, under a two-line shaded header.
            if (m_measResultScanTableState.Value == true)
            {
                outlinefirst.Outlines.Add("Scan Table", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Scan Table");

                // Check number of Scan Table Ranges
                rangesNum = 0;
                // Counts the enabled ranges; zero prints a note instead of the table.
                for (int i = 0; i < 10; i++)
                    if (m_rangeState[i].Value)
                        rangesNum++;

                if (rangesNum == 0)
                {
                    PDFWriteLine("All ranges are turned OFF.");
                    PDFWriteLine("");
                    PDFWriteLine("");
                }
                else
                {
                    int indent = XMARGIN;
                    // Offset from each column to the next. The header lines and every row add them
                    // in the same order, so column k starts at 30 plus the first k widths. They
                    // sum to 524, which puts the last column at 554, inside the band running from
                    // 30 to 583.
                    int[] scanWidth = new int[] { 25, 75, 75, 40, 50, 50, 50, 35, 40, 42, 42 };

                    // The band is two header lines tall.
                    PDFHighlightScanTableHeader(XBrushes.LightGray, XMARGIN, 553, 2);

                    PDFWriteScanTableHeader("", indent);
                    PDFWriteScanTableHeader("Start", indent += scanWidth[0]);
                    PDFWriteScanTableHeader("Stop", indent += scanWidth[1]);
                    PDFWriteScanTableHeader("RBW", indent += scanWidth[2]);

                    // Dwell mode labels the fourth and fifth columns Dwell Time and Step Size;
                    // otherwise they are Scan Time and Scan Points. The rows below repeat the same
                    // test to choose their values.
                    if ((StepTimeControl)m_stepTimeControl.Value == StepTimeControl.Dwell)
                    {
                        PDFWriteScanTableHeader("Dwell", indent += scanWidth[3]);
                        PDFWriteScanTableHeader("Step", indent += scanWidth[4]);
                    }
                    else
                    {
                        PDFWriteScanTableHeader("Scan", indent += scanWidth[3]);
                        PDFWriteScanTableHeader("Scan", indent += scanWidth[4]);
                    }
                    PDFWriteScanTableHeader("Auto", indent += scanWidth[5]);
                    PDFWriteScanTableHeader("Atten", indent += scanWidth[6]);
                    PDFWriteScanTableHeader("Auto", indent += scanWidth[7]);
                    PDFWriteScanTableHeader("Int", indent += scanWidth[8]);
                    PDFWriteScanTableHeader("Auto", indent += scanWidth[9]);
                    PDFWriteScanTableHeader("RF", indent += scanWidth[10]);
                    // Ends the first header line; the second line below completes each two-word
                    // heading.
                    PDFWriteLine("");

                    indent = XMARGIN;
                    PDFWriteScanTableHeader("", indent);
                    PDFWriteScanTableHeader("Frequency", indent += scanWidth[0]);
                    PDFWriteScanTableHeader("Frequency", indent += scanWidth[1]);
                    PDFWriteScanTableHeader("", indent += scanWidth[2]);
                    if ((StepTimeControl)m_stepTimeControl.Value == StepTimeControl.Dwell)
                    {
                        PDFWriteScanTableHeader("Time", indent += scanWidth[3]);
                        PDFWriteScanTableHeader("Size", indent += scanWidth[4]);
                    }
                    else
                    {
                        PDFWriteScanTableHeader("Time", indent += scanWidth[3]);
                        PDFWriteScanTableHeader("Points", indent += scanWidth[4]);
                    }
                    PDFWriteScanTableHeader("Rules", indent += scanWidth[5]);
                    PDFWriteScanTableHeader("", indent += scanWidth[6]);
                    PDFWriteScanTableHeader("range", indent += scanWidth[7]);
                    PDFWriteScanTableHeader("Preamp", indent += scanWidth[8]);
                    PDFWriteScanTableHeader("Preamp", indent += scanWidth[9]);
                    PDFWriteScanTableHeader("Input", indent += scanWidth[10]);

                    yDimension += 5;
                    PDFWriteLine("");

                    // Rows are numbered by enabled count, not by slot: with slots 2 and 5 enabled,
                    // they print as 1 and 2.
                    int rangeNum = 1;
                    for (int loop = 0; loop < 10; loop++)
                    {
                        if (m_rangeState[loop].Value == true)
                        {
                            indent = XMARGIN;
                            // Rows after the first get a full-width rule that adds 5 points, so
                            // with the 10 added after each row they sit 15 points apart. These row
                            // advances do not call CheckIfNeedNewPage.
                            if (rangeNum != 1) PDFDrawLine();

                            PDFWriteScanTable(rangeNum.ToString(), indent, false);
                            PDFWriteScanTable(m_rangeStartFreq[loop].FormattedValue, indent += scanWidth[0], false);
                            PDFWriteScanTable(m_rangeStopFreq[loop].FormattedValue, indent += scanWidth[1], false);
                            PDFWriteScanTable(m_rangeRBW[loop].FormattedValue, indent += scanWidth[2], false);
                            if ((StepTimeControl)m_stepTimeControl.Value == StepTimeControl.Dwell)
                            {
                                // Time text is passed through EmiUtilities.RemoveSpecialChar
                                // before printing.
                                string measTime = EmiUtilities.RemoveSpecialChar(m_rangeMeasTime[loop].FormattedValue);
                                PDFWriteScanTable(measTime, indent += scanWidth[3], false);
                                PDFWriteScanTable(m_rangeStep[loop].FormattedValue, indent += scanWidth[4], false);
                            }
                            else
                            {
                                string scanTime = EmiUtilities.RemoveSpecialChar(m_rangeScanTime[loop].FormattedValue);
                                PDFWriteScanTable(scanTime, indent += scanWidth[3], false);
                                PDFWriteScanTable(m_rangeScanPoints[loop].FormattedValue, indent += scanWidth[4], false);
                            }
                            // Auto Rules column: in Step mode it shows points per RBW, such as '4
                            // Pts/RBW'; otherwise it shows the log step percentage, such as '1.5
                            // %'.
                            if ((RangeAutoStepMode)m_rangeAutoStepMode[loop].Value == RangeAutoStepMode.Step)
                                PDFWriteScanTable(m_rangePPRBW[loop].Value.ToString() + " Pts/RBW", indent += scanWidth[5], false);
                            else
                            {
                                double percent = m_rangeLogPercent[loop].Value;
                                PDFWriteScanTable(percent.ToString() + " %", indent += scanWidth[5], false);
                            }
                            PDFWriteScanTable(m_rangeAtten[loop].FormattedValue, indent += scanWidth[6], false);
                            PDFWriteScanTable(m_rangeAutoRange[loop].Value == true ? "ON" : "OFF", indent += scanWidth[7], false);
                            // Int Preamp shows the preamp band when the preamp is on, and OFF
                            // otherwise.
                            if (m_rangePreampState[loop].Value == true)
                                PDFWriteScanTable(m_rangePreampBand[loop].Value.ToString(), indent += scanWidth[8], false);
                            else
                                PDFWriteScanTable("OFF", indent += scanWidth[8], false);
                            PDFWriteScanTable(m_rangeAutoPreamp[loop].Value == true ? "ON" : "OFF", indent += scanWidth[9], false);
                            PDFWriteScanTable(m_rangeInput[loop].Value.ToString(), indent += scanWidth[10], false);

                            yDimension += 10;

                            rangeNum++;
                        }
                    }
                    PDFDrawThickLine();
                }
            }

            // Three blank lines separate the scan table from the final measurement; they are
            // written even when the scan table is off.
            PDFWriteLine("");
            PDFWriteLine("");
            PDFWriteLine("");

            // Final Measurement: auto flags and amplitude unit, a three-row detector table, then
            // the signal list.
            if (m_measResultSignalListState.Value == true)
            {
                // Keeps 120 points free so the heading, flags and detector table start together.
                CheckIfNeedNewPage(120);
                outlinefirst.Outlines.Add("Final Measurement", page, true, PdfOutlineStyle.Regular);
                PDFWriteSectionTitle("Final Measurement");
                PDFWriteLine("· Autorange = " + (m_autoRange.Value ? "ON" : "OFF"));
                PDFWriteLine("· Auto Preamp = " + (m_autoPreamp.Value ? "ON" : "OFF"));
                PDFWriteLine("· Amplitude Unit = " + GetYAxisUnit(m_yAxisUnit));
                PDFWriteLine("");

                int indent = XMARGIN;
                // All three detector-table columns are 60 points apart, so the headings sit at x
                // 30, 90, 150 and 210 inside a 250-point band.
                int[] finalWidth = new int[] { YMARGIN, YMARGIN, YMARGIN };

                PDFHighlightScanTableHeader(XBrushes.LightGray, XMARGIN, 250, 1);

                PDFWriteScanTableHeader("Final Det", indent);
                PDFWriteScanTableHeader("Det Type", indent += finalWidth[0]);
                PDFWriteScanTableHeader("Dwell Time", indent += finalWidth[1]);
                PDFWriteScanTableHeader("Limit Line", indent += finalWidth[2]);

                yDimension += 5;
                PDFWriteLine("");

                // One row per final detector, numbered 1 to 3, showing its type, dwell time and
                // limit line number.
                for (int loop = 0; loop < 3; loop++)
                {
                    indent = XMARGIN;
                    if (loop != 0) PDFDrawFMLine(250);

                    PDFWriteScanTable((loop + 1).ToString(), indent, false);
                    PDFWriteScanTable(m_mamDetType[loop].Value.ToString(), indent += finalWidth[0], false);
                    PDFWriteScanTable(m_mamDetDwell[loop].FormattedValue, indent += finalWidth[1], false);
                    PDFWriteScanTable(m_mamDetLLine[loop].Value.ToString(), indent += finalWidth[2], false);

                    yDimension += 10;
                }
                PDFDrawFMThickLine(250);
                PDFWriteLine("");

                // With no signals, a note replaces the list.
                if (m_numberOfSignals.Value == 0)
                {
                    PDFWriteLine("Signal List is empty.");
                }
                else
                {
                    // Keeps 150 points free for the two header lines and the first signals.
                    CheckIfNeedNewPage(150);

                    PDFWriteLine("Signal List");

                    indent = XMARGIN;
                    // Signal-list column offsets, used like the scan-table widths. They sum to
                    // 500, which places the Comment column at x 530.
                    int[] listWidth = new int[] { 25, 20, 40, 40, 40, 40, 40, 40, 40, 55, 35, 35, 50 };
                    string[] detName = new string[3];
                    string[] offset = new string[3];

                    // Top heading of each detector amplitude column: the short detector label, or
                    // 'Off'.
                    for (int i = 0; i < 3; i++)
                    {
                        if ((DetectorMAM)m_mamDetType[i].Value == DetectorMAM.Off)
                        {
                            detName[i] = "Off";
                        }
                        else
                        {
                            detName[i] = GetDetectorColumnHeader(m_mamDetType[i]);
                        }
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if ((DetectorMAM)m_mamDetType[i].Value == DetectorMAM.Off)
                        {
                            offset[i] = "Off";
                        }
                        else
                        {
                            offset[i] = GetDetectorColumnHeader(m_mamDetType[i]) + "|vs LL" + m_mamDetLLine[i].Value;
                        }
                    }

                    PDFHighlightScanTableHeader(XBrushes.LightGray, XMARGIN, 553, 2);
                    PDFWriteScanTableHeader("Sig", indent);
                    PDFWriteScanTableHeader("Trc", indent += listWidth[0]);
                    PDFWriteScanTableHeader("Freq", indent += listWidth[1]);
                    PDFWriteScanTableHeader(detName[0], indent += listWidth[2]);
                    PDFWriteScanTableHeader(detName[1], indent += listWidth[3]);
                    PDFWriteScanTableHeader(detName[2], indent += listWidth[4]);
                    PDFWriteScanTableHeader(offset[0].Split('|')[0], indent += listWidth[5]);
                    PDFWriteScanTableHeader(offset[1].Split('|')[0], indent += listWidth[6]);
                    PDFWriteScanTableHeader(offset[2].Split('|')[0], indent += listWidth[7]);
                    PDFWriteScanTableHeader("Composite", indent += listWidth[8]);
                    PDFWriteScanTableHeader("RBW", indent += listWidth[9]);
                    PDFWriteScanTableHeader("RBW", indent += listWidth[10]);
                    PDFWriteScanTableHeader("Time", indent += listWidth[11]);
                    PDFWriteScanTableHeader("Comment", indent += listWidth[12]);
                    PDFWriteLine("");

                    indent = XMARGIN;
                    PDFWriteScanTableHeader("", indent);
                    PDFWriteScanTableHeader("", indent += listWidth[0]);
                    PDFWriteScanTableHeader("", indent += listWidth[1]);

                    // The second header line says Amptd only under active detectors.
                    if (detName[0] == "Off")
                        PDFWriteScanTableHeader("", indent += listWidth[2]);
                    else
                        PDFWriteScanTableHeader("Amptd", indent += listWidth[2]);

                    if (detName[1] == "Off")
                        PDFWriteScanTableHeader("", indent += listWidth[3]);
                    else
                        PDFWriteScanTableHeader("Amptd", indent += listWidth[3]);

                    if (detName[2] == "Off")
                        PDFWriteScanTableHeader("", indent += listWidth[4]);
                    else
                        PDFWriteScanTableHeader("Amptd", indent += listWidth[4]);

                    if (offset[0].Contains("|"))
                        PDFWriteScanTableHeader(offset[0].Split('|')[1], indent += listWidth[5]);
                    else
                        PDFWriteScanTableHeader("", indent += listWidth[5]);

                    if (offset[1].Contains("|"))
                        PDFWriteScanTableHeader(offset[1].Split('|')[1], indent += listWidth[6]);
                    else
                        PDFWriteScanTableHeader("", indent += listWidth[6]);

                    if (offset[2].Contains("|"))
                        PDFWriteScanTableHeader(offset[2].Split('|')[1], indent += listWidth[7]);
                    else
                        PDFWriteScanTableHeader("", indent += listWidth[7]);

                    PDFWriteScanTableHeader("Ampcor", indent += listWidth[8]);
                    PDFWriteScanTableHeader("", indent += listWidth[9]);
                    PDFWriteScanTableHeader("Type", indent += listWidth[10]);
                    PDFWriteScanTableHeader("Stamp", indent += listWidth[11]);

                    yDimension += 5;
                    PDFWriteLine("");

                    // Each signal takes three text rows 10 points apart: values, then units and
                    // time of day, then LISN strings. Every signal after the first is preceded by
                    // a rule that adds 5 points. Each signal then checks for 80 free points, so
                    // its rows start only when there is room left on the page.
                    for (int cnt = 0; cnt < m_numberOfSignals.Value; cnt++)
                    {
                        indent = XMARGIN;
                        if (cnt != 0) PDFDrawLine();
                        CheckIfNeedNewPage(80);
                        string formattedAmplitude;

                        PDFWriteScanTable((cnt + 1).ToString(), indent, false);
                        // The trace column is 1-based; a negative stored index prints as '-'.
                        PDFWriteScanTable(m_traceList.Value[cnt] < 0 ? "-" : (m_traceList.Value[cnt] + 1).ToString(), indent += listWidth[0], false);
                        // The frequency is formatted with its unit and split on the space. The
                        // number goes on this row, and the unit on the second row.
                        PDFWriteScanTable(((ColumnData<double>)m_freqList.Value).GetFormattedValue(typeof(IFrequencyParameter), cnt, 0.0, false).Split(' ')[0], indent += listWidth[1], false);
                        string[] amplitudeParts;
                        // Each detector amplitude is formatted with the input impedance and split
                        // the same way. NaN prints '---' here and leaves the unit cell blank on
                        // the second row.
                        if (double.IsNaN(m_det1ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[2], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det1ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');
                            PDFWriteScanTable(amplitudeParts[0], indent += listWidth[2], false);
                        }


                        if (double.IsNaN(m_det2ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[3], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det2ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');
                            PDFWriteScanTable(amplitudeParts[0], indent += listWidth[3], false);
                        }

                        if (double.IsNaN(m_det3ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[4], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det3ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');

                            PDFWriteScanTable(amplitudeParts[0], indent += listWidth[4], false);
                        }

                        // Limit deltas print in red when above 0, matching the FAIL rule at the
                        // top of DoExport. The number comes from
                        // EmiUtilities.GetLDeltaOrAmcorString, and the unit from the same string
                        // goes on the second row.
                        if (double.IsNaN(m_det1LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[5], false);
                        }
                        else
                        {
                            if (m_det1LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det1LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[5], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det1LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[5], false);
                            }
                        }

                        if (double.IsNaN(m_det2LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[6], false);
                        }
                        else
                        {
                            if (m_det2LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det2LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[6], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det2LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[6], false);
                            }
                        }

                        if (double.IsNaN(m_det3LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[7], false);
                        }
                        else
                        {
                            if (m_det3LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det3LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[7], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det3LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[7], false);
                            }
                        }

                        // The composite correction uses the same formatter as the deltas but is
                        // never red.
                        if (double.IsNaN(m_compositeAmpcorList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[8], false);
                        }
                        else
                        {
                            PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_compositeAmpcorList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[0], indent += listWidth[8], false);
                        }

                        // A NaN RBW blanks both the RBW value and the RBW type column.
                        if (double.IsNaN(m_RBWList.Value[cnt]))
                        {
                            PDFWriteScanTable("---", indent += listWidth[9], false);
                            PDFWriteScanTable("---", indent += listWidth[10], false);
                        }
                        else
                        {
                            PDFWriteScanTable(((ColumnData<double>)m_RBWList.Value).GetFormattedValue(typeof(IFrequencyParameter), cnt, 0.0, false).Split(' ')[0], indent += listWidth[9], false);
                            // The RBW type appears on the first row only; its second-row cell
                            // stays empty.
                            PDFWriteScanTable(EmiUtilities.GetSigListEmcStdDesc(m_RBWTypeList.Value[cnt]), indent += listWidth[10], false);
                        }
                        // The first row of the Time Stamp column holds the date; the time of day
                        // follows on the second row.
                        PDFWriteScanTable(((ColumnData<int>)m_signalListDate.Value).GetFormattedValue(typeof(DateParameter), cnt, 0.0, false), indent += listWidth[11], false);
                        PDFWriteScanTable(m_signalListComment.Value[cnt].ToString(), indent += listWidth[12], false);

                        // Steps to the second row of this signal.
                        yDimension += 10;

                        // Second row: units for frequency, amplitudes, deltas, composite
                        // correction and RBW, plus the time of day.
                        indent = XMARGIN;
                        PDFWriteScanTable("", indent, false);
                        PDFWriteScanTable("", indent += listWidth[0], false);
                        PDFWriteScanTable(((ColumnData<double>)m_freqList.Value).GetFormattedValue(typeof(IFrequencyParameter), cnt, 0.0, false).Split(' ')[1], indent += listWidth[1], false);
                        if (double.IsNaN(m_det1ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[2], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det1ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');

                            // The unit text is passed through EmiUtilities.RemoveSpecialChar
                            // before printing.
                            string unit = EmiUtilities.RemoveSpecialChar(amplitudeParts[1]);

                            PDFWriteScanTable(unit, indent += listWidth[2], false);
                        }

                        if (double.IsNaN(m_det2ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[3], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det2ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');
                            string unit = EmiUtilities.RemoveSpecialChar(amplitudeParts[1]);
                            PDFWriteScanTable(unit, indent += listWidth[3], false);
                        }

                        if (double.IsNaN(m_det3ValueList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[4], false);
                        }
                        else
                        {
                            formattedAmplitude = ((ColumnData<double>)m_det3ValueList.Value).GetFormattedValue(typeof(IAmplitudeParameter), cnt, m_impedance.Value, false);
                            amplitudeParts = formattedAmplitude.Split(' ');

                            string unit = EmiUtilities.RemoveSpecialChar(amplitudeParts[1]);

                            PDFWriteScanTable(unit, indent += listWidth[4], false);
                        }

                        if (double.IsNaN(m_det1LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[5], false);
                        }
                        else
                        {
                            if (m_det1LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det1LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[5], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det1LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[5], false);
                            }
                        }

                        if (double.IsNaN(m_det2LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[5], false);
                        }
                        else
                        {
                            if (m_det2LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det2LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[6], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det2LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[6], false);
                            }
                        }

                        if (double.IsNaN(m_det3LimitDeltaList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[5], false);
                        }
                        else
                        {
                            if (m_det3LimitDeltaList.Value[cnt] > 0.0)
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det3LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[7], true);
                            }
                            else
                            {
                                PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_det3LimitDeltaList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).ToString().Split(' ')[1], indent += listWidth[7], false);
                            }
                        }

                        if (double.IsNaN(m_compositeAmpcorList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[8], false);
                        }
                        else
                        {
                            // Second-row unit of the composite correction, taken from the same
                            // formatted string as its first-row number.
                            PDFWriteScanTable(EmiUtilities.GetLDeltaOrAmcorString(m_compositeAmpcorList.Value[cnt], m_yAxisUnit.Value, _detAmptdUseAntUnitList.Value[cnt]).Split(' ')[1], indent += listWidth[8], false);
                        }

                        if (double.IsNaN(m_RBWList.Value[cnt]))
                        {
                            PDFWriteScanTable("", indent += listWidth[9], false);
                        }
                        else
                        {
                            PDFWriteScanTable(((ColumnData<double>)m_RBWList.Value).GetFormattedValue(typeof(IFrequencyParameter), cnt, 0.0, false).Split(' ')[1], indent += listWidth[9], false);
                        }
                        PDFWriteScanTable("", indent += listWidth[10], false);

                        // Time of day for this signal, read from the unsorted time list at the
                        // same index.
                        PDFWriteScanTable(((ColumnData<double>)m_signalListTime.Value).GetFormattedValue(typeof(ITimeOfDayParameter), cnt, 0.0, false), indent += listWidth[11], false);
                        PDFWriteScanTable("", indent += listWidth[12], false);

                        // Steps to the third row of this signal.
                        yDimension += 10;

                        // Third row: LISN strings under the three detector amplitude columns, with
                        // empty cells everywhere else.
                        indent = XMARGIN;
                        PDFWriteScanTable("", indent, false);
                        PDFWriteScanTable("", indent += listWidth[0], false);
                        PDFWriteScanTable("", indent += listWidth[1], false);
                        PDFWriteScanTable(m_listDet1LISNValue.Value[cnt].ToString(), indent += listWidth[2], false);
                        PDFWriteScanTable(m_listDet2LISNValue.Value[cnt].ToString(), indent += listWidth[3], false);
                        PDFWriteScanTable(m_listDet3LISNValue.Value[cnt].ToString(), indent += listWidth[4], false);
                        PDFWriteScanTable("", indent += listWidth[5], false);
                        PDFWriteScanTable("", indent += listWidth[6], false);
                        PDFWriteScanTable("", indent += listWidth[7], false);
                        PDFWriteScanTable("", indent += listWidth[8], false);
                        PDFWriteScanTable("", indent += listWidth[9], false);
                        PDFWriteScanTable("", indent += listWidth[10], false);
                        PDFWriteScanTable("", indent += listWidth[11], false);
                        PDFWriteScanTable("", indent += listWidth[12], false);
                        yDimension += 10;
                    }
                    // Closes the signal list with a thick full-width rule.
                    PDFDrawThickLine();
                }
            }

            // Writes the finished document to the requested path and releases it; the next export
            // builds a new one.
            document.Save(path);
            document.Dispose();
            return true;
        }

        /// <summary>
        /// Adds nothing; this serializer takes all report content in DoExport from the parameters
        /// bound in the constructor.
        /// </summary>
        protected override void AddResults()
        {
            return;
        }
    }
}
