/*
 * Reads spurious emission settings from a data dictionary to decide which range is on display and
 * to format frequency, amplitude, limit and delta texts. GetDisplayNumber picks a range number
 * from the view selection, the execution state and the measurement type. RangeIndex subtracts one
 * from that number to index the per-range detector arrays read by the two detector label methods.
 * The text methods add a frequency offset when one is present. For levels, they use the
 * dictionary's Y axis unit conversion parameter if there is one and otherwise fall back to fixed
 * dBm or dB text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.SpuriousEmission
{
	public class UpdateResultUtils
	{
		public static int GetDisplayNumber(IDataDictionary data)
		{
			// Stays -1 when the view selection is absent, when a parameter the chosen case reads
			// is absent, or when the selection is unknown. RangeIndex then turns it into -2.
			int displayNumber = -1;

			IEnumParameter viewSelectionParameter = data.SafeGet(SpuriousEmissionNameStrings.ViewSelection) as IEnumParameter;
			if (viewSelectionParameter != null)
			{
				switch ((ViewSelection)viewSelectionParameter.Value)
				{
					case ViewSelection.AllRanges:
						IBooleanParameter inExecute = data.SafeGet(SpuriousEmissionNameStrings.InExecute) as IBooleanParameter;
						IEnumParameter measType = data.SafeGet(SpuriousEmissionNameStrings.MeasType) as IEnumParameter;
						// If either of these two parameters is missing, the result stays -1 even
						// when a range number parameter exists.
						if (inExecute != null && measType != null)
						{

							// While executing, or for a list sweep, the executing range number is
							// shown; otherwise the stored DisplayRangeNumber is used.
							if (inExecute.Value || (MeasTypeSelection)measType.Value == MeasTypeSelection.ListSweep)
							{
								IIntParameter executingRangeNumberParameter = data.SafeGet(SpuriousEmissionNameStrings.ExecutingRangeNumber) as IIntParameter;
								if (executingRangeNumberParameter != null)
									displayNumber = executingRangeNumberParameter.Value;
							}
							else  // if an existing sweep is selected
							{
								IIntParameter displayRangeNumberParameter = data.SafeGet(SpuriousEmissionNameStrings.DisplayRangeNumber) as IIntParameter;
								if (displayRangeNumberParameter != null)
									displayNumber = displayRangeNumberParameter.Value; ;
							}
						}
						break;

					case ViewSelection.SingleRange:
						IIntParameter selectedRangeParameter = data.SafeGet(SpuriousEmissionNameStrings.SelectedRangeNumber) as IIntParameter;
						if (selectedRangeParameter != null)
							displayNumber = selectedRangeParameter.Value;
						break;

					// The list view always reports range 1, so the detector labels in that view
					// read the first entry of each per-range detector array.
					case ViewSelection.List:
						displayNumber = 1;
						break;

					default:
						// An unknown selection asserts in debug builds and leaves the result at
						// -1.
						AssertUtil.DebugAssert("SpuriousEmissionViewContainer::DrawResults", false, "Unknown View Selection", "Unsupported view selection: " + (ViewSelection)viewSelectionParameter.Value);
						break;
				}

			}
			return displayNumber;
		}

        public static String GetFrequencyText(IDataDictionary data, double frequency)
        {
            // Passes 4 as the digits argument to the full overload.
            return GetFrequencyText(data, frequency, 4);
        }

		public static String GetFrequencyText(IDataDictionary data, double frequency, int digits)
		{
			// The offset is added before formatting, so both the number and the unit suffix come
			// from the shifted value; e.g. 1 GHz with a 10 MHz offset is formatted from 1.01e9. A
			// key holding a parameter of another type leaves the frequency unchanged.
			bool hasOffset = data.Contains("Frequency Offset");
			if (hasOffset)
			{
				IFrequencyParameter freqOffset = data.SafeGet("Frequency Offset") as IFrequencyParameter;
				if (freqOffset != null)
					frequency += freqOffset.Value;
			}

			string	retString = String.Format("{0} {1}",
			                                  NumericStringFormatter.ToDigitsString(frequency, digits, true),
			                                  NumericStringFormatter.FreqUnitString(frequency));
			
			return retString;
		}

		/// <summary>
		/// Without the conversion parameter, the amplitude is printed with four digits and labelled
		/// dBm.
		/// </summary>
		public static String GetAmplitudeText(IDataDictionary data, double amplitude)
		{
			// When the Y axis unit conversion is present, the shared conversion parameter's Value is
			// overwritten on each call and its formatted text is read back, so callers see the
			// value converted into the selected unit.
			if (data.Contains(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit))
			{
				var yUnitValue = data.SafeGet<IAmplitudeParameter>(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit);
				yUnitValue.Value = amplitude;
				return yUnitValue.FormattedValue;
			}
			else
				return String.Format("{0} dBm", NumericStringFormatter.ToFourDigitsString(amplitude));
		}

		/// <summary>
		/// Formats a limit level the same way GetAmplitudeText formats an amplitude. It uses the
		/// same conversion parameter, so each call overwrites the value the other one left there.
		/// </summary>
		public static String GetLimitText(IDataDictionary data, double limit)
		{
			if (data.Contains(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit))
			{
				var yUnitValue = data.SafeGet<IAmplitudeParameter>(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit);
				yUnitValue.Value = limit;
				return yUnitValue.FormattedValue;
			}
			else
				return String.Format("{0} dBm", NumericStringFormatter.ToFourDigitsString(limit));
		}

		/// <summary>
		/// The difference is taken on the input values before any conversion; e.g. amplitude -40
		/// and limit -50 give 10, which is then formatted and has its dBm suffix turned into dB.
		/// </summary>
		public static String GetDeltaLimitText(IDataDictionary data, double amplitude, double limit)
		{
			if (data.Contains(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit))
			{
				var yUnitValue = data.SafeGet<IAmplitudeParameter>(SpuriousEmissionNameStrings.UnitConversionForYAxisUnit);
				yUnitValue.Value = amplitude - limit;
				String deltaText = yUnitValue.FormattedValue;
				// A difference of two dBm levels is a relative level, so the "dBm" suffix is
				// rewritten to "dB"; units such as dBmV keep their name.
				if (yUnitValue.FormattedValue.EndsWith("dBm"))
				{
					deltaText = deltaText.Replace("dBm", "dB");
				}
				return deltaText;
			}
			else
				return String.Format("{0} dB", NumericStringFormatter.ToFourDigitsString(amplitude - limit));
            }

        /// <summary>
        /// Reads the first detector of the displayed range and maps it to its annotation, with
        /// Average giving the average/RMS label. An unmatched value asserts in debug builds and
        /// returns the enum name.
        /// </summary>
        public static string GetDetectorTrace1AnnotationLabel(IDataDictionary dataDictionary)
        {
            var detectorParam = RangeDetector1(dataDictionary);

            Detector1Selection detectorVal = (Detector1Selection)detectorParam.Value;
            switch (detectorVal)
            {
                case Detector1Selection.Normal:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNormalAnnot;
                case Detector1Selection.Average:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorAverageRmsAnnot;
                case Detector1Selection.Peak:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorPeakAnnot;
                case Detector1Selection.Sample:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorSampleAnnot;
                case Detector1Selection.NegativePeak:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNegPeakAnnot;
            }
            AssertUtil.DebugAssert("AcpTraceUpdateUtil", false, "Unexpected Detector Type: " + detectorParam, "");
            return detectorVal.ToString();
        }

        /// <summary>
        /// Works like the trace 1 label but reads the second detector array, which also has an Off
        /// choice mapped to the common off text.
        /// </summary>
        public static string GetDetectorTrace2AnnotationLabel(IDataDictionary dataDictionary)
        {
            var detectorParam = RangeDetector2(dataDictionary);

            Detector2Selection detectorVal = (Detector2Selection)detectorParam.Value;
            switch (detectorVal)
            {
                case Detector2Selection.Off:
                    return Application.ResourceCatalog.EnumDisplayNames.CommonOff;
                case Detector2Selection.Normal:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNormalAnnot;
                case Detector2Selection.Average:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorAverageRmsAnnot;
                case Detector2Selection.Peak:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorPeakAnnot;
                case Detector2Selection.Sample:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorSampleAnnot;
                case Detector2Selection.NegativePeak:
                    return Application.ResourceCatalog.EnumDisplayNames.DetectorNegPeakAnnot;
            }
            AssertUtil.DebugAssert("AcpTraceUpdateUtil", false, "Unexpected Detector Type: " + detectorParam, "");
            return detectorVal.ToString();
        }

        /// <summary>
        /// Both detector arrays are indexed by the displayed range. They therefore need an entry
        /// for each range and a display number of at least 1.
        /// </summary>
        private static IEnumParameter RangeDetector1(IDataDictionary dataDictionary)
        {
            var detectors = dataDictionary.SafeGet<IEnumParameterArray>(SpuriousEmissionNameStrings.RangeDetector1Array);
            return detectors[RangeIndex(dataDictionary)];
        }

        private static IEnumParameter RangeDetector2(IDataDictionary dataDictionary)
        {
            var detectors = dataDictionary.SafeGet<IEnumParameterArray>(SpuriousEmissionNameStrings.RangeDetector2Array);
            return detectors[RangeIndex(dataDictionary)];
        }

        /// <summary>
        /// Turns the one-based range number from GetDisplayNumber into an array index; e.g. range 3
        /// gives index 2, and the list view's 1 gives 0.
        /// </summary>
        private static int RangeIndex(IDataDictionary dataDictionary)
        {
            return GetDisplayNumber(dataDictionary) - 1;
        }
	}
}
