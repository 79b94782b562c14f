/*
 * Checks the readout, annotation and soft-panel text helpers of several measurements against small
 * hand-built DataDictionary states. Covered are spectrum emission and spurious emission result
 * texts, decade tables, GSM channel numbers, waveform results, transmit-band spur markers, marker
 * display values and EMI detector labels. Most tests add only the parameters a helper looks up by
 * key. Many then change one parameter and check that the next call or an event handler follows the
 * change. One test registers a Host with InstrumentServiceProvider so that a helper taking no
 * arguments can reach the test's dictionary. The private classes at the end supply the softkey, LO
 * mapping and host interfaces.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasPresentationCommon;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.ComplexSpectrum;
using Agilent.SA.Measurements.LogPlot;
using Agilent.SA.Measurements.SpuriousEmission;
using Agilent.SA.Measurements.TxSpur;
using Agilent.SA.Measurements.Waveform;
using Agilent.SA.Types;
using Keysight.SA.Data;
using MeasPresentationCommon;
using Xsa.Presentation.Common.Spec;
using Xsa.Presentation.Emi.FrequencyScan;
using Xunit;

namespace GPSA.Tests
{
    public class ReadoutTests
    {
        [Fact]
        public void SemResultLosesItsUnitAndValuesScaleToPrefixes()
        {
            // -50 dBm in dBµV is expected as 56.99, the usual dBm to dBµV step of about 107 dB,
            // and the text ends in a space where the unit would be.
            var result = new DoubleParameter { Value = -50.0 };
            var conversion = new AmplitudeParameter { AmplitudeUnit = new AmplitudeUnitParameter { Value = AntennaAmplitudeUnit.dBuV }, FormatString = "{0:A4}dBµV" };
            var yUnit = new AmplitudeUnitParameter { Value = AntennaAmplitudeUnit.dBuV };
            Assert.Equal("56.99 ", SemUIUtils.GetUnitTerminatedResult(result, conversion, yUnit));

            double scaled = 0.0;
            string unit = null;
            // The last argument decides whether Hz is appended: true turns 2.5e6 into 2.5 with "
            // MHz", while false turns -2500 into -2.5 with only " k".
            SemUIUtils.AddUnit(2500000.0, ref scaled, ref unit, true);
            Assert.Equal(2.5, scaled);
            Assert.Equal(" MHz", unit);
            SemUIUtils.AddUnit(-2500.0, ref scaled, ref unit, false);
            Assert.Equal(-2.5, scaled);
            Assert.Equal(" k", unit);
            Assert.Equal("W", SemUIUtils.GetUnitString(AntennaAmplitudeUnit.watt));
        }

        [Fact]
        public void ElectricalAttenOnHidesTheSoftkeysBinaryElement()
        {
            var data = new DataDictionary();
            var state = new BooleanParameter { Key = "Electrical Atten State" };
            data.Add(state);
            var softkey = new Softkey { BinaryElementVisible = true };
            // The logic object is not kept; the test relies on it reacting to changes of the
            // "Electrical Atten State" parameter it was given.
            new ElectricalAttenuatorStatePresentationLogic(softkey, data);

            state.Value = true;
            Assert.False(softkey.BinaryElementVisible);
            state.Value = false;
            Assert.True(softkey.BinaryElementVisible);
        }

        [Fact]
        public void DecadeTableCoversTheOffsetRangeAndReadsTheLogSpacedTrace()
        {
            var data = new DataDictionary();
            data.Add(new FrequencyParameter { Key = NameStrings.StartOffset, Value = 100.0 });
            data.Add(new FrequencyParameter { Key = NameStrings.StopOffset, Value = 1.5e6 });
            // From 100 Hz to 1.5 MHz the rows are 100 Hz, 1 kHz, 10 kHz, 100 kHz, 1 MHz and the
            // stop offset itself, so row 2 is 10 kHz and row 5 is 1.5 MHz.
            Assert.Equal(6, DecadeTableUtils.GetRowCount(data));
            Assert.Equal(10e3, DecadeTableUtils.GetDecadeValue(2, data), 6);
            Assert.Equal(1.5e6, DecadeTableUtils.GetDecadeValue(5, data));

            // Phase noise falling 10 dB per decade from -80 dBc/Hz at 100 Hz, on log-spaced points.
            var values = new double[LogPlotMeasurement.TracePoints];
            for (int i = 0; i < values.Length; i++)
            {
                // The level falls by 10·log10(15000), about 41.8 dB, over the 100 Hz to 1.5 MHz
                // span; on log-spaced points that is 10 dB per decade, so 10 kHz, two decades up,
                // reads close to -100.
                values[i] = -80.0 - 10.0 * Math.Log10(15000.0) * i / (values.Length - 1);
            }
            var trace = new LogPlotListValue(values, 100.0, 1.5e6);
            Assert.Equal("-99.98 dBc/Hz", DecadeTableUtils.GetTraceValue(10e3, trace));
            // An offset outside the trace's 100 Hz to 1.5 MHz range reads as dashes.
            Assert.Equal("---", DecadeTableUtils.GetTraceValue(20e6, trace));

            var amRejection = new FrequencyParameter { Value = 10e3 };
            // The AM rejection offset is appended in brackets to the given label, scaled to kHz.
            Assert.Equal("Offset(10 kHz)", SoftPanelUtils.GetSupplementalTextForAmRejection(amRejection, "Offset"));
        }

        [Fact]
        public void GsmFrequencyGroupsDigitsAndArfcnMarksOffChannelAndOutOfBand()
        {
            var data = new DataDictionary();
            data.Add(new EnumParameter { Key = "RadioBand", Value = GsmRadioBand.PGSM });
            data.Add(new EnumParameter { Key = "RadioDevice", Value = GsmRadioDevice.BTS });
            data.Add(new IntParameter { Key = "ARFCN", Value = 62 });
            // Three channels of the band with their frequencies; ARFCN 62 at 947.4 MHz is also the
            // current channel.
            var arfcns = new IntParameterArray("BmtARFCN", 3) { Value = new[] { 1, 62, 124 } };
            var freqs = new DoubleParameterArray("BmtFrequency", 3) { Value = new[] { 935.2e6, 947.4e6, 959.8e6 } };
            data.Add(arfcns);
            data.Add(freqs);
            var panel = new GsmFrequencyPanelUtilities(data);

            // Spaces group the fraction digits in threes from the decimal point, whatever the
            // unit.
            Assert.Equal("947.400 000 MHz", panel.InsertSpaceEveryThreeDigit("947.400000 MHz"));
            Assert.Equal("1.842 200 000 GHz", panel.InsertSpaceEveryThreeDigit("1.842200000 GHz"));
            // An exact channel frequency gives its number, and 50 kHz above or below 62 gives ">
            // 62" or "< 62"; frequencies past the first or last listed channel are marked against
            // 1 or 124.
            Assert.Equal("62", panel.GetArfcnString(947.4e6));
            Assert.Equal("> 62", panel.GetArfcnString(947.45e6));
            Assert.Equal("< 62", panel.GetArfcnString(947.35e6));
            Assert.Equal("< 1", panel.GetArfcnString(900e6));
            Assert.Equal("> 124", panel.GetArfcnString(960e6));
        }

        [Fact]
        public void ArfcnManagerFollowsBandAndLink()
        {
            var data = new DataDictionary();
            var band = new EnumParameter { Key = "RadioBand", Value = GsmRadioBand.EGSM };
            var device = new EnumParameter { Key = "RadioDevice", Value = GsmRadioDevice.MS };
            data.Add(band);
            data.Add(device);
            var manager = new ArfcnManager(data);

            // In EGSM for a mobile, ARFCN 975 maps to 880.2 MHz and 889.85 MHz maps back to 1023;
            // precision 0 compares after rounding to whole hertz.
            Assert.Equal(880.2e6, manager.ArfcnToFrequency(975), 0);
            Assert.Equal(1023, manager.FrequencyToArfcn(889.85e6));
            // The manager is not rebuilt, so it is expected to follow band and device values
            // changed in the dictionary afterwards.
            device.Value = GsmRadioDevice.BTS;
            band.Value = GsmRadioBand.DCS1800;
            Assert.Equal(1805.2e6, manager.ArfcnToFrequency(512), 0);
            band.Value = GsmRadioBand.PCS1900;
            // ARFCN 512 appears again in PCS1900 at 1930.2 MHz, so the number alone does not fix
            // the band.
            Assert.Equal(512, manager.FrequencyToArfcn(1930.2e6));
        }

        [Fact]
        public void SoftPanelActionRunsByKeyAndReadbacksAreBracketed()
        {
            var data = new DataDictionary();
            int presets = 0;
            int step = 0;
            // Each action is stored under its key; InvokeImmediateAction finds it by that key and
            // passes the optional argument array, here one int for the Action<int>.
            data["Preset"] = new ImmediateAction(new Action(() => presets++));
            data["Step"] = new ImmediateAction(new Action<int>(s => step = s));
            SoftPanelInfoUtils.InvokeImmediateAction(data, "Preset");
            SoftPanelInfoUtils.InvokeImmediateAction(data, "Step", new object[] { 5 });
            Assert.Equal(1, presets);
            Assert.Equal(5, step);

            var lo = new LoMapping { NarrowReadback = "< 140 kHz", WideReadback = "> 160 kHz", FastTuningReadback = "Fast Tuning" };
            // Narrow and wide readbacks gain an "Offset " prefix and brackets, while fast tuning
            // gets only brackets; an empty readback gives an empty string.
            Assert.Equal("[Offset < 140 kHz]", SoftPanelInfoUtils.GetNarrowReadBack(lo));
            Assert.Equal("[Offset > 160 kHz]", SoftPanelInfoUtils.GetWideReadBack(lo));
            Assert.Equal("[Fast Tuning]", SoftPanelInfoUtils.GetFastTuneReadBack(lo));
            lo.NarrowReadback = "";
            Assert.Equal("", SoftPanelInfoUtils.GetNarrowReadBack(lo));
        }

        [Fact]
        public void WaveformResultsBlankWithDirectAdcAndShowFullScale()
        {
            var data = new DataDictionary();
            data.Add(new AmplitudeParameter { Key = "WAV_MeanPwr", Value = -10.5 });
            data.Add(new RelativeAmplitudeParameter { Key = "WAV_PeakToMean", Value = 8.25 });
            data.Add(new AmplitudeParameter { Key = "WAV_MaxCurPwr", Value = -2.345678 });
            data.Add(new AmplitudeParameter { Key = "WAV_MinCUrPwr", Value = -40.12345 });
            data.Add(new AmplitudeParameter { Key = "WAV_MaxCurrentIQPwr", Value = -1.0 });
            data.Add(new AmplitudeParameter { Key = "WAV_MinCurrentIQPwr", Value = -30.0 });
            var directAdc = new BooleanParameter { Key = "DirectADC" };
            data.Add(directAdc);
            // The full-scale values come from the IF database stored under "ActiveIFDB", and they
            // show only while DirectADC is on.
            data["ActiveIFDB"] = new ActiveIFDatabase { CurrentPosFullScale = 1.5, CurrentNegFullScale = -1.5 };
            var provider = new WaveformResultProvider(data);

            Assert.Equal("-10.5 dBm", provider.GetMeanPower());
            Assert.Equal("8.25 dB", provider.GetPeakToMean());
            // The texts are rounded: -2.345678 shows as -2.346 and -40.12345 as -40.12.
            Assert.Equal("-2.346 dBm", provider.GetMaxPower());
            Assert.Equal("-40.12 dBm", provider.GetMinPower());
            Assert.Equal("", provider.GetAdcFullScalePos());

            // With DirectADC on, mean power and peak-to-mean keep only their units, and max and
            // min switch to the IQ power parameters, -1 and -30.
            directAdc.Value = true;
            Assert.Equal(" dBm", provider.GetMeanPower());
            Assert.Equal(" dB", provider.GetPeakToMean());
            Assert.Equal("-1 dBm", provider.GetMaxPower());
            Assert.Equal("-30 dBm", provider.GetMinPower());
            Assert.Equal("1.5", provider.GetAdcFullScalePos());
            Assert.Equal("-1.5", provider.GetAdcFullScaleNeg());
        }

        [Fact]
        public void TxBandSpurMarkerGivesOffsetPeakMinusLimitAndPeakMinusCarrier()
        {
            // 955 MHz lies in the viewed 950-960 MHz segment; 11 bins of 1 MHz put it in bin 5,
            // where peak -70 minus limit -36 gives -34, -70 minus the 30 dBm carrier gives -100,
            // and 955 - 947.4 gives an offset of 7.6 MHz.
            DataDictionary data = TxBandSpurState(955e6);
            double offset, peakMinusLimit, peakMinusCarrier;
            TxBandSpurUtils.CalcMarkerResults(data, out offset, out peakMinusLimit, out peakMinusCarrier);
            Assert.Equal(7.6, offset, 9);
            Assert.Equal(-34.0, peakMinusLimit, 9);
            Assert.Equal(-100.0, peakMinusCarrier, 9);

            // Off the viewed segment the readout shows dashes.
            data = TxBandSpurState(939e6);
            TxBandSpurUtils.CalcMarkerResults(data, out offset, out peakMinusLimit, out peakMinusCarrier);
            Assert.True(double.IsNaN(offset));
            Assert.Equal(-999.0, peakMinusLimit);
            Assert.Equal(-999.0, peakMinusCarrier);

            // Checking all segments finds the marker's own segment.
            TxBandSpurUtils.CalcMarkerResults(data, out offset, out peakMinusLimit, out peakMinusCarrier, true);
            Assert.Equal(-8.4, offset, 9);
            Assert.Equal(-20.0, peakMinusLimit, 9);
        }

        [Fact]
        public void SpuriousEmissionReadoutsFollowRangeUnitAndDetectors()
        {
            var data = new DataDictionary();
            var view = new EnumParameter { Key = SpuriousEmissionNameStrings.ViewSelection, Value = ViewSelection.AllRanges };
            var inExecute = new BooleanParameter { Key = SpuriousEmissionNameStrings.InExecute };
            data.Add(view);
            data.Add(inExecute);
            data.Add(new EnumParameter { Key = SpuriousEmissionNameStrings.MeasType, Value = MeasTypeSelection.Examine });
            data.Add(new IntParameter { Key = SpuriousEmissionNameStrings.DisplayRangeNumber, Value = 2 });
            data.Add(new IntParameter { Key = SpuriousEmissionNameStrings.ExecutingRangeNumber, Value = 3 });
            data.Add(new FrequencyParameter { Key = "Frequency Offset", Value = 10e6 });
            // The dBµV unit and format string shape the amplitude texts; later the test switches
            // this parameter to dBm for the delta text.
            var conversion = new AmplitudeParameter { Key = SpuriousEmissionNameStrings.UnitConversionForYAxisUnit, AmplitudeUnit = new AmplitudeUnitParameter { Value = AntennaAmplitudeUnit.dBuV }, FormatString = "{0:A4}dBµV" };
            data.Add(conversion);
            // One detector per range; range 2 (index 1) is set to Peak and Off, and the other
            // ranges keep Normal and Average.
            var detectors1 = new EnumParameterArray(SpuriousEmissionNameStrings.RangeDetector1Array, 3, Detector1Selection.Normal);
            var detectors2 = new EnumParameterArray(SpuriousEmissionNameStrings.RangeDetector2Array, 3, Detector2Selection.Average);
            detectors1[1].Value = Detector1Selection.Peak;
            detectors2[1].Value = Detector2Selection.Off;
            data.Add(detectors1);
            data.Add(detectors2);

            // While not executing, the displayed range 2 is used; during execution the test
            // expects range 3, whose second detector Average is labelled "RMS AVG"; the list view
            // gives 1.
            Assert.Equal(2, UpdateResultUtils.GetDisplayNumber(data));
            Assert.Equal("PEAK", UpdateResultUtils.GetDetectorTrace1AnnotationLabel(data));
            Assert.Equal("Off", UpdateResultUtils.GetDetectorTrace2AnnotationLabel(data));
            inExecute.Value = true;
            Assert.Equal(3, UpdateResultUtils.GetDisplayNumber(data));
            Assert.Equal("RMS AVG", UpdateResultUtils.GetDetectorTrace2AnnotationLabel(data));
            view.Value = ViewSelection.List;
            Assert.Equal(1, UpdateResultUtils.GetDisplayNumber(data));

            // The 10 MHz frequency offset is added before formatting, so 1.5 GHz shows as 1.510
            // GHz.
            Assert.Equal("1.510 GHz", UpdateResultUtils.GetFrequencyText(data, 1.5e9));
            // Amplitudes and limits are converted from dBm to the conversion parameter's dBµV:
            // -45.3 gives 61.69 and -40 gives 66.99.
            Assert.Equal("61.69 dBµV", UpdateResultUtils.GetAmplitudeText(data, -45.3));
            Assert.Equal("66.99 dBµV", UpdateResultUtils.GetLimitText(data, -40.0));
            conversion.AmplitudeUnit.Value = AntennaAmplitudeUnit.dBm;
            conversion.FormatString = "{0:A4}dBm";
            // The delta is the plain difference -45.3 - (-40) = -5.3 dB.
            Assert.Equal("-5.300 dB", UpdateResultUtils.GetDeltaLimitText(data, -45.3, -40.0));
        }

        [Fact]
        public void SpuriousEmissionTextsWithoutUnitConversionFallBackToDbm()
        {
            var data = new DataDictionary();
            data.Add(new AmplitudeUnitParameter { Key = "Y Axis Unit", Value = AntennaAmplitudeUnit.dBuV });
            // Without the unit-conversion parameter the texts stay in dBm, even though the Y axis
            // unit is dBµV.
            Assert.Equal("-45.30 dBm", UpdateResultUtils.GetAmplitudeText(data, -45.3));
            Assert.Equal("-40.00 dBm", UpdateResultUtils.GetLimitText(data, -40.0));
            Assert.Equal("-5.300 dB", UpdateResultUtils.GetDeltaLimitText(data, -45.3, -40.0));
        }

        [Fact]
        public void MinClipSetsTheCurrentMeasurementsAttenuation()
        {
            var data = new DataDictionary();
            data.Add(new AmplitudeParameter { Key = "ReferenceLevel", Value = 15.0 });
            var atten = new RelativeAmplitudeParameter { Key = "Mechanical Atten", Value = 10.0 };
            data.Add(atten);
            // Registers a Host whose current application and measurement are itself, so the
            // argument-free helper below works on this dictionary.
            InstrumentServiceProvider.Register<IApplicationContainer>(new Host(data));

            AttenuationUtils.AdjustAttenForMinClip();
            // Only the expected outcome is checked: with a 15 dBm reference level, the 10 dB
            // attenuation becomes 26.
            Assert.Equal(26.0, atten.Value);
        }

        [Fact]
        public void MarkerAndBandDisplaysFollowSourcesBothWays()
        {
            var data = new DataDictionary();
            data.Add(new IntParameter { Key = "SPEC_SelectedMarker", Value = 1 });
            var types = new EnumParameterArray("SPEC_MarkerFunctionType", 2, eBandFunctionType.Off);
            var modes = new EnumParameterArray("SPEC_MarkerMode", 2, eMarkerMode.NormalMode);
            data.Add(types);
            data.Add(modes);
            // Each marker value has a display twin, and every array holds two markers.
            var x = AddTimeFreqArray(data, "SPEC_MarkerXValue");
            var xDisplay = AddTimeFreqArray(data, "SPEC_MarkerXValueDisplay");
            var width = AddTimeFreqArray(data, "SPEC_MarkerFunctionBandWidth");
            var widthDisplay = AddTimeFreqArray(data, "SPEC_MarkerFunctionBandWidthDisplay");
            AddTimeFreqArray(data, "SPEC_MarkerFunctionBandLeft");
            AddTimeFreqArray(data, "SPEC_MarkerFunctionBandLeftDisplay");
            AddTimeFreqArray(data, "SPEC_MarkerFunctionBandRight");
            AddTimeFreqArray(data, "SPEC_MarkerFunctionBandRightDisplay");

            var utils = new MarkerFunctionUtils();
            // The test wires these handlers itself, so edits of the display arrays reach the
            // sources only through them.
            xDisplay.ValueChanged += (s, e) => utils.UpdateMarkerXOnMarkerXDisplayValueChanged(data);
            widthDisplay.ValueChanged += (s, e) => utils.UpdateBandSpanOnBandSpanDisplayValueChanged(data);

            x.Value = new[] { 1e9, 2e9 };
            x[1].InternalUnit = TimeFrequencyUnit.S;
            width[0].Value = 1e6;
            // Copies sources to displays, including a marker's internal unit; the band-width
            // display stays 0 while the band function of marker 1 is Off.
            utils.UpdateMarkerDisplayValues(data);
            Assert.Equal(new[] { 1e9, 2e9 }, xDisplay.Value);
            Assert.Equal(TimeFrequencyUnit.S, xDisplay[1].InternalUnit);
            Assert.Equal(0.0, widthDisplay[0].Value);

            types[0].Value = eBandFunctionType.BandPower;
            utils.UpdateMarkerDisplayValues(data);
            Assert.Equal(1e6, widthDisplay[0].Value);

            // With band power on and normal mode, display edits flow back to the sources: X to 1.5
            // GHz and band width to 2 MHz.
            xDisplay[0].Value = 1.5e9;
            widthDisplay[0].Value = 2e6;
            Assert.Equal(1.5e9, x[0].Value);
            Assert.Equal(2e6, width[0].Value);

            // In fixed mode an X display edit leaves the source at 1.5 GHz, and with the band
            // function Off a width edit leaves it at 2 MHz.
            modes[0].Value = eMarkerMode.FixedMode;
            xDisplay[0].Value = 1.7e9;
            Assert.Equal(1.5e9, x[0].Value);
            modes[0].Value = eMarkerMode.NormalMode;
            types[0].Value = eBandFunctionType.Off;
            widthDisplay[0].Value = 3e6;
            Assert.Equal(2e6, width[0].Value);
        }

        [Fact]
        public void EmiDetectorAnnotationNamesEachDetector()
        {
            Assert.Equal("QPEAK", EmiDisplayUtils.GetDetectorAnnot(Detector.QUASI_PK));
            Assert.Equal("AVG", EmiDisplayUtils.GetDetectorAnnot(Detector.CISPR_AVG));
            Assert.Equal("EMI AVG", EmiDisplayUtils.GetDetectorAnnot(Detector.EMI_AVG));
            Assert.Equal("RMS AVG", EmiDisplayUtils.GetDetectorAnnot(Detector.POWER_AVG));
            Assert.Equal("PEAK", EmiDisplayUtils.GetDetectorAnnot(Detector.POS_PEAK));
            Assert.Equal("NPEAK", EmiDisplayUtils.GetDetectorAnnot(Detector.NORM_PEAK));
            // A detector without a label of its own gives "Unknown".
            Assert.Equal("Unknown", EmiDisplayUtils.GetDetectorAnnot(Detector.Sample));
        }

        /// <summary>
        /// Two segments, 925-945 MHz and 950-960 MHz, of 11 bins each; the view shows segment 2;
        /// marker 1 on at the given frequency; carrier at 947.4 MHz with 30 dBm mean power.
        /// </summary>
        private static DataDictionary TxBandSpurState(double markerFreq)
        {
            var data = new DataDictionary();
            data.Add(new IntParameter { Key = "SelectedMarker", Value = 1 });
            data.Add(new BooleanParameterArray("MarkerState", 1) { Value = new[] { true } });
            data.Add(new DoubleParameterArray("MarkerAbsX", 1) { Value = new[] { markerFreq } });
            data.Add(new ListParameter { Key = "SetupSpurStartFreqList", Value = new SAListValue<double>(new[] { 925e6, 950e6 }) });
            data.Add(new ListParameter { Key = "SetupSpurStopFreqList", Value = new SAListValue<double>(new[] { 945e6, 960e6 }) });
            // Value 1 selects the second segment for the view.
            data.Add(new EnumParameter { Key = "ViewSelection", Value = 1 });
            data.Add(new FrequencyParameter { Key = "Center Frequency", Value = 947.4e6 });
            data.Add(new DoubleParameter { Key = "ResMeanPower", Value = 30.0 });
            // Eight result traces; the expected results bear out that traces 4 and 5 hold the
            // first segment's peak and limit, and traces 6 and 7 those of the second.
            var traces = new SAListParameterArray<double>("ResultTraceArray", 8);
            traces[4].Value = Bins(-80.0, 7, -75.0);
            traces[5].Value = Bins(-36.0, 7, -55.0);
            traces[6].Value = Bins(-90.0, 5, -70.0);
            traces[7].Value = Bins(-36.0, 5, -36.0);
            data.Add(traces);
            return data;
        }

        /// <summary>
        /// Eleven values at level, with the one at index bin set to binLevel, so a marker landing
        /// on that bin reads the distinct value.
        /// </summary>
        private static SAListValue<double> Bins(double level, int bin, double binLevel)
        {
            var values = new double[11];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = i == bin ? binLevel : level;
            }
            return new SAListValue<double>(values);
        }

        private static TimeFreqParameterArray AddTimeFreqArray(DataDictionary data, string key)
        {
            var array = new TimeFreqParameterArray(key, 2);
            data.Add(array);
            return array;
        }

        /// <summary>
        /// An auto-property lets the test read what the presentation logic set.
        /// </summary>
        private class Softkey : SoftkeyAbstraction
        {
            public override bool BinaryElementVisible { get; set; }
        }

        private class LoMapping : ILoMapping
        {
            public string NarrowReadback { get; set; }

            public string WideReadback { get; set; }

            public string FastTuningReadback { get; set; }
        }

        /// <summary>
        /// Serves as container, application and measurement at once; each lookup returns itself,
        /// and it exposes the test's dictionary.
        /// </summary>
        private class Host : IApplicationContainer, IApplication, IMeasurement
        {
            public Host(IDataDictionary data)
            {
                DataDictionary = data;
            }

            public object CurrentApplication
            {
                get { return this; }
            }

            public IMeasurement CurrentMeasurement
            {
                get { return this; }
            }

            public IDataDictionary DataDictionary { get; }
        }
    }
}
