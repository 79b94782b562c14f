/*
 * Exports a frequency scan report to PDF and reads it back to check its bookmarks, drawn text and
 * embedded image. FillScan builds the data dictionary the serializer reads; the test registers a
 * message service and a resource manager factory, runs Export into a fresh temp folder, then opens
 * the PDF with PdfSharp, pulls every shown text string out of the page streams and checks values
 * found next to their labels. The three cases vary the screen image setting, the image callback
 * and the sign of one delta, which decides the verdict.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.FrequencyScan;
using Agilent.SA.Types;
using Agilent.SA.Types.DataList;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace GPSA.Tests
{
    public class FreqScanReportTests
    {
        /// <summary>
        /// Sets a fallback font resolver once, when the class is first used, and only if none is
        /// set yet, so a resolver set elsewhere is kept and PdfSharp has fonts for the report text.
        /// </summary>
        static FreqScanReportTests()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            }
        }

        /// <summary>
        /// Screen image on with the capture callback, off, and on with no callback (the report
        /// must not wait for an image that never comes); a positive delta fails the report.
        /// </summary>
        [Theory]
        [InlineData(true, true, -3.5, "PASS")]
        [InlineData(false, true, 2.5, "FAIL")]
        [InlineData(true, false, -3.5, "PASS")]
        public void ExportsScanReportWithBookmarksValuesAndVerdict(bool screenImage, bool capture, double det2Delta, string verdict)
        {
            // A GUID in N format gives a folder name unique to each run and case; the finally
            // block removes it with its contents.
            string folder = Path.Combine(Path.GetTempPath(), "FreqScanReport" + Guid.NewGuid().ToString("N"));
            string path = Path.Combine(folder, "report.pdf");
            // The message service is kept so its advisory messages can be checked after the
            // export.
            var messages = new MessageService();
            InstrumentServiceProvider.Register<IMessageService>(messages);
            InstrumentServiceProvider.Register<ISAResourceManagerFactory>(new SAResourceManagerFactory());
            // The first argument is only a plain object; FillScan decides which sections and
            // values appear.
            var serializer = new FreqScanMeasResultPDFSerializer(new object(), FillScan(screenImage, det2Delta), "EMI", "FScan");
            // Stays null unless the serializer calls SaveImage.
            string imageFolder = null;
            if (capture)
            {
                // Draws a 64x32 navy PNG with a yellow line at the path the serializer passes and
                // records that path's folder.
                serializer.SaveImage = imagePath =>
                {
                    imageFolder = Path.GetDirectoryName(imagePath);
                    using (var bitmap = new Bitmap(64, 32))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.Navy);
                        g.DrawLine(Pens.Yellow, 0, 28, 63, 4);
                        bitmap.Save(imagePath, ImageFormat.Png);
                    }
                };
            }
            try
            {
                Assert.True(serializer.Export(path, 0));

                // Import mode is enough to read the outlines and the page content.
                PdfDocument pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import);
                // Single demands exactly one top-level bookmark; the sections are its children.
                PdfOutline report = pdf.Outlines.Single();
                Assert.Equal("Test Report", report.Title);
                // A Screen Image section is expected only when the screen mode is on and a
                // callback exists; with no callback the export still finishes, just without that
                // section.
                bool image = screenImage && capture;
                string[] sections = image
                    ? new[] { "Settings", "Trace Data", "Corrections", "Limits", "Screen Image", "Scan Table", "Final Measurement" }
                    : new[] { "Settings", "Trace Data", "Corrections", "Limits", "Scan Table", "Final Measurement" };
                Assert.Equal(sections, report.Outlines.Select(o => o.Title));

                string content = string.Concat(pdf.Pages.Cast<PdfPage>().Select(PageContent));
                // Captures the operand of each "(text) Tj" show-text operator, letting escaped
                // characters such as \) stay inside, in page order.
                string[] shown = Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*Tj").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                // Returns the string drawn right after a label, which is the value beside it in a
                // table; a missing label gives index -1 and so the first string.
                Func<string, string> after = label => shown[Array.IndexOf(shown, label) + 1];
                // A positive det2Delta (2.5) gives FAIL, a negative one (-3.5) gives PASS.
                Assert.Equal("Test Result: " + verdict, shown.Single(s => s.StartsWith("Test Result")));
                Assert.Equal("Client: ACME Labs", shown.Single(s => s.StartsWith("Client")));
                // The first trace point, -60.5 dBm at 150 kHz, appears as 46.4897 dBµV: -60.5 plus
                // 106.9897, the dBm-to-dBµV step at the 50 ohm impedance FillScan sets.
                Assert.Equal("46.4897000433602", after("150000"));
                Assert.Equal("Log", after("Frequency Interpolation"));
                Assert.Equal("Relative", after("Y Control"));
                // Limit 1's first point: 150 kHz written as 0.15 and -50 converted the same way to
                // 56.9897.
                Assert.Equal("0.15, 56.9897000433602", shown.First(s => s.StartsWith("0.15, ")));
                // From RangePPRBW, which is 2 for both ranges that are on.
                Assert.Equal("2 Pts/RBW", shown.First(s => s.EndsWith("Pts/RBW")));
                // The cells after the 30.00 row: detector 1's -60 becomes 46.99, detector 2's -62
                // becomes 44.99, the NaN third detector shows ---, then detector 1's delta -1.00
                // and detector 2's delta with two decimals.
                Assert.Equal(new[] { "46.99", "44.99", "---", "-1.00", det2Delta.ToString("F2", CultureInfo.InvariantCulture) }, shown.SkipWhile(s => s != "30.00").Skip(1).Take(5));
                // Do is the PDF operator that paints an image XObject, so it appears only when the
                // screen image was embedded.
                Assert.Equal(image, content.Contains(" Do"));
                // The advisory is posted whenever the screen mode is on, also when no callback is
                // set.
                Assert.Equal(screenImage ? new[] { "Saving file..." } : new string[0], messages.AdvisoryMessages.ToArray());
                // The image path handed to the callback lies in the report's own folder.
                Assert.Equal(image ? folder : null, imageFolder);
                // After the export no PNG is left beside the report.
                Assert.Empty(Directory.GetFiles(folder, "*.png"));
            }
            finally
            {
                // Recursive, so the PDF and anything else written there go too, even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Joins a page's content streams as text: UnfilteredValue gives the decompressed bytes,
        /// each mapped to one char so the regex can scan the operators.
        /// </summary>
        private static string PageContent(PdfPage page)
        {
            var text = new StringBuilder();
            for (int i = 0; i < page.Contents.Elements.Count; i++)
            {
                text.Append(page.Contents.Elements.GetDictionary(i).Stream.UnfilteredValue.Select(b => (char)b).ToArray());
            }
            return text.ToString();
        }

        /// <summary>
        /// Builds every value the report serializer reads, section by section: report switches and
        /// header, traces, corrections, limits, scan table and final measurement signals.
        /// screenImage picks the screen mode and det2Delta becomes the first signal's detector 2
        /// delta.
        /// </summary>
        private static DataDictionary FillScan(bool screenImage, double det2Delta)
        {
            var data = new DataDictionary();
            // Small adders so each keyed parameter takes one line.
            Action<string, bool> flag = (key, value) => data.Add(new BooleanParameter { Key = key, Value = value });
            Action<string, object> choice = (key, value) => data.Add(new EnumParameter { Key = key, Value = value });
            Action<string, string> text = (key, value) => data.Add(new StringParameter { Key = key, Value = value });
            Func<Array, ListValue> list = values => new ListValue(values);

            // Switches on the report sections, the header items and two further settings.
            foreach (string key in new[]
            {
                NameStrings.MeasResultTraceHeaderState, NameStrings.MeasResultTraceSettingState, NameStrings.MeasResultTraceDataState,
                NameStrings.MeasResultScanTableState, NameStrings.MeasResultSignalListState, NameStrings.TraceHeaderTitleState,
                NameStrings.TraceHeaderClientState, NameStrings.TraceHeaderOperatorState, NameStrings.TraceHeaderProductDescState,
                "EMIPreselectorState", NameStrings.FinalMeasAutoRange,
            })
            {
                flag(key, true);
            }
            // Logo and auto preamp off, the only two flags set false.
            flag(NameStrings.TraceHeaderLogoState, false);
            flag(NameStrings.FinalMeasAutoPreamp, false);
            choice(NameStrings.MeasResultAmpCorrMode, MeasResultAmpCorrMode.OnFull);
            choice(NameStrings.MeasResultLimitMode, MeasResultLimitMode.OnFull);
            // None when off, so no image section is asked for.
            choice(NameStrings.MeasResultScreenMode, screenImage ? MeasResultScreenMode.On : MeasResultScreenMode.None);
            choice(NameStrings.ScanType, "Scan Only");
            choice("Input Coupling", "AC");
            choice("AmpcorAntennaUnit", AntennaUnit.dBuVm);
            choice(NameStrings.StepTimeControl, StepTimeControl.Dwell);
            text(NameStrings.TraceHeaderTitle, "Conducted emission of the product under test, 150 kHz to 30 MHz");
            text(NameStrings.TraceHeaderClient, "ACME Labs");
            text(NameStrings.TraceHeaderOperator, "");
            text(NameStrings.TraceHeaderProductDesc, "Power supply");
            text(NameStrings.TraceHeaderLogo, "");
            data.Add(new IntParameter { Key = NameStrings.NumberOfScans, Value = 1 });
            data.Add(new RelativeAmplitudeParameter { Key = "ReferenceLevelOffset", Value = 0.5, FormatString = "{0:F2} dB" });
            data.Add(new ImpedanceParameter { Key = "Impedance", Value = 50.0 });
            // Y axis in dBµV, which with the 50 ohm impedance gives the converted values checked
            // in the report.
            data.Add(new AmplitudeUnitParameter { Key = "Y Axis Unit", Value = AntennaAmplitudeUnit.dBuV });

            // Traces 1 and 2 on, 3 points each, in dBm.
            data.Add(new SAListParameter<double> { Key = NameStrings.TraceX, Value = new SAListValue<double>(new[] { 150e3, 1e6, 30e6 }) });
            var traces = new ListParameterArray(NameStrings.SpectrumTraceArray, 3);
            traces.Value = new[] { list(new[] { -60.5f, -55.25f, -70f }), list(new[] { -65f, -58.75f, -72.5f }), list(new float[3]) };
            data.Add(traces);
            // The third trace holds zeros and is the only one with update off, though all three
            // are displayed.
            data.Add(new BooleanParameterArray("Trace Update", 3) { Value = new[] { true, true, false } });
            data.Add(new BooleanParameterArray("Trace Display", 3) { Value = new[] { true, true, true } });
            // Detector per trace: positive peak, average, sample.
            data.Add(new EnumParameterArray("Detector", 3, Detector.PosPeak) { Value = new object[] { Detector.PosPeak, Detector.Average, Detector.Sample } });

            // Correction 1 and limit 1 on, the others off.
            data.Add(new BooleanParameterArray("AmpcorState", 6) { Value = new[] { true, false, false, false, false, false } });
            // One interpolation choice, Log, for all six corrections, read back next to Frequency
            // Interpolation.
            data.Add(new EnumParameterArray("AmpcorFreqInterpolate", 6, "Log"));
            data.Add(new ListParameter { Key = "AmpcorDescription", Value = list(new[] { "LISN", "", "", "", "", "" }) });
            data.Add(new ListParameter { Key = "AmpcorComment", Value = list(new[] { "", "", "", "", "", "" }) });
            var corrX = new ListParameterArray("AmpcorX", 6);
            var corrY = new ListParameterArray("AmpcorY", 6);
            // Correction 1: 0.5 dB at 150 kHz rising to 1.5 dB at 30 MHz.
            corrX[0].Value = list(new[] { 150e3, 30e6 });
            corrY[0].Value = list(new[] { 0.5, 1.5 });
            data.Add(corrX);
            data.Add(corrY);
            data.Add(new BooleanParameterArray("LimitDisplay", 6) { Value = new[] { true, false, false, false, false, false } });
            data.Add(new EnumParameterArray("LimitControlInterpolate", 6, "Lin"));
            data.Add(new EnumParameterArray("LimitAmplitudeInterpolate", 6, "Lin"));
            data.Add(new BooleanParameterArray("LimitRelToCF", 6));
            data.Add(new BooleanParameterArray("LimitRelToRL", 6) { Value = new[] { true, false, false, false, false, false } });
            data.Add(new BooleanParameterArray("LimitMarginState", 6) { Value = new[] { true, false, false, false, false, false } });
            // Limit 1 has its margin on at -6 dB.
            data.Add(new RelativeAmplitudeParameterArray("LimitMarginVal", 6) { Value = new[] { -6.0, 0, 0, 0, 0, 0 } });
            data.Add(new TimeFreqParameterArray("LimitXOffset", 6));
            data.Add(new RelativeAmplitudeParameterArray("LimitYOffset", 6));
            var limitX = new ListParameterArray("LimitX", 6);
            var limitY = new ListParameterArray("LimitUpper", 6);
            limitX[0].Value = list(new[] { 150e3, 500e3, 5e6, 30e6 });
            // Limit 1's upper line in four points; its first point, -50, is the one checked in the
            // report.
            limitY[0].Value = list(new[] { -50.0, 1000.0, -60.0, -60.0 });
            data.Add(limitX);
            data.Add(limitY);
            data.Add(new ListParameter { Key = "LimitDescription", Value = list(new[] { "EN 55032 class B QP", "", "", "", "", "" }) });
            data.Add(new ListParameter { Key = "LimitComment", Value = list(new[] { "", "", "", "", "", "" }) });

            // Scan table: ranges 1 and 2 on.
            bool[] ranges = { true, true, false, false, false, false, false, false, false, false };
            // The same array also sets RangeAutorange, so autorange is on for exactly the two
            // active ranges.
            data.Add(new BooleanParameterArray(NameStrings.RangeState, 10) { Value = ranges });
            data.Add(new FrequencyParameterArray(NameStrings.RangeStartFreq, 10) { Value = new[] { 150e3, 30e6 } });
            data.Add(new FrequencyParameterArray(NameStrings.RangeStopFreq, 10) { Value = new[] { 30e6, 1e9 } });
            data.Add(new FrequencyParameterArray(NameStrings.RangeRBW, 10) { Value = new[] { 9e3, 120e3 } });
            data.Add(new FrequencyParameterArray(NameStrings.RangeStep, 10) { Value = new[] { 4e3, 60e3 } });
            data.Add(new TimeParameterArray(NameStrings.RangeMeasTime, 10) { Value = new[] { 100e-6, 50e-6 } });
            data.Add(new TimeParameterArray(NameStrings.RangeScanTime, 10));
            data.Add(new IntParameterArray(NameStrings.RangeScanPoints, 10));
            data.Add(new EnumParameterArray(NameStrings.RangeAutoStepMode, 10, RangeAutoStepMode.Step));
            // 2 points per RBW for both ranges, read back as 2 Pts/RBW.
            data.Add(new IntParameterArray(NameStrings.RangePPRBW, 10) { Value = new[] { 2, 2 } });
            data.Add(new DoubleParameterArray(NameStrings.RangeLogPercent, 10));
            data.Add(new RelativeAmplitudeParameterArray(NameStrings.RangeAtten, 10) { Value = new[] { 10.0, 10.0 } });
            data.Add(new BooleanParameterArray(NameStrings.RangeIntPreampState, 10));
            data.Add(new EnumParameterArray(NameStrings.RangeIntPreampBand, 10, "Low"));
            data.Add(new EnumParameterArray(NameStrings.RangeInput, 10, "RF Input 1"));
            data.Add(new BooleanParameterArray(NameStrings.RangeAutorange, 10) { Value = ranges });
            data.Add(new BooleanParameterArray(NameStrings.RangeAutoPreamp, 10));
            // Each of the ten elements of every frequency array gets the same format string, not
            // only the two in use.
            foreach (string key in new[] { NameStrings.RangeStartFreq, NameStrings.RangeStopFreq, NameStrings.RangeRBW, NameStrings.RangeStep })
            {
                for (int i = 0; i < 10; i++)
                {
                    data.SafeGet<IFrequencyParameterArray>(key)[i].FormatString = "{0:A4}Hz";
                }
            }
            for (int i = 0; i < 10; i++)
            {
                data.SafeGet<ITimeParameterArray>(NameStrings.RangeMeasTime)[i].FormatString = "{0:A4}s";
                data.SafeGet<IRelativeAmplitudeParameterArray>(NameStrings.RangeAtten)[i].FormatString = "{0} dB";
            }

            // Final measurement: peak and quasi-peak detectors, two signals.
            data.Add(new EnumParameterArray("MAMDetector", 3, DetectorMAM.Off) { Value = new object[] { DetectorMAM.Peak, DetectorMAM.QPeak, DetectorMAM.Off } });
            data.Add(new TimeParameterArray("MAMDetDwell", 3) { Value = new[] { 10e-3, 1.0, 0.0 } });
            data.Add(new IntParameterArray("MAM Limit For Delta", 3) { Value = new[] { 1, 2, 1 } });
            // Sets the key on the parameter before adding it, so each column is declared with its
            // name inline.
            Action<string, IDataObject> column = (key, parameter) => { parameter.Key = key; data.Add(parameter); };
            // Two signals; the first, at 30 MHz, is the row the report check finds by 30.00.
            column("Signal List NFrequency", new SAListParameter<double> { Value = new ColumnData<double>(new[] { 30e6, 1.2e6 }) });
            column("Signal List Trace", new SAListParameter<int> { Value = new ColumnData<int>(new[] { 0, -1 }) });
            column("Signal List Det1 Amptd", new SAListParameter<double> { Value = new ColumnData<double>(new[] { -60.0, -70.0 }) { AmplitudeUnit = AntennaAmplitudeUnit.dBuV } });
            column("Signal List Det2 Amptd", new SAListParameter<double> { Value = new ColumnData<double>(new[] { -62.0, -75.0 }) { AmplitudeUnit = AntennaAmplitudeUnit.dBuV } });
            column("Signal List Det3 Amptd", new SAListParameter<double> { Value = new ColumnData<double>(new[] { double.NaN, double.NaN }) });
            column("Signal List Det1 Delta", new SAListParameter<double> { Value = new ColumnData<double>(new[] { -1.0, -8.0 }) });
            // The first signal's detector 2 delta comes from the test case and decides the
            // verdict.
            column("Signal List Det2 Delta", new SAListParameter<double> { Value = new ColumnData<double>(new[] { det2Delta, -12.0 }) });
            column("Signal List Det3 Delta", new SAListParameter<double> { Value = new ColumnData<double>(new[] { double.NaN, double.NaN }) });
            column("Signal List Composite Ampcor", new SAListParameter<double> { Value = new ColumnData<double>(new[] { 1.5, 0.6 }) });
            column("Signal List RBW", new SAListParameter<double> { Value = new ColumnData<double>(new[] { 120e3, 9e3 }) });
            column("Signal List RBW Type", new SAListParameter<SignalListEMCStd> { Value = new ColumnData<SignalListEMCStd>(new[] { SignalListEMCStd.Cispr, SignalListEMCStd.Cispr }) });
            column("Signal List Unsorted Time", new SAListParameter<double> { Value = new ColumnData<double>(new[] { 39314.0, 39320.0 }) });
            column("Signal List Unsorted Date", new SAListParameter<int> { Value = new ColumnData<int>(new[] { 20261213, 20261213 }) });
            column("Signal List Comment", new SAListParameter<string> { Value = new ColumnData<string>(new[] { "clock", "" }) });
            column("Signal List Det1 LISN", new SAListParameter<string> { Value = new ColumnData<string>(new[] { "L1", "N" }) });
            column("Signal List Det2 LISN", new SAListParameter<string> { Value = new ColumnData<string>(new[] { "L1", "N" }) });
            column("Signal List Det3 LISN", new SAListParameter<string> { Value = new ColumnData<string>(new[] { "", "" }) });
            column("Signal List Det Amptd Use Antenna Unit", new SAListParameter<bool> { Value = new ColumnData<bool>(new[] { false, false }) });
            // Matches the two entries in each signal list column.
            data.Add(new IntParameter { Key = "Signal List Number Of Signal", Value = 2 });
            return data;
        }
    }
}
