/*
 * Turns ACP results from an IAcpResultsHolder into display text: total carrier power with
 * bandwidth, carrier PSD, and per-carrier and per-offset table rows. If the data dictionary
 * contains "Y Axis Unit", amplitudes are formatted by a lazily created amplitude unit converter.
 * Otherwise they are formatted to four digits with fixed dBm units. The converter is one shared
 * object: each use writes Value and then reads FormattedValue, so two formatting calls must not
 * interleave. Results equal to the -999 sentinel are shown as "---".
 */
using System;
using System.Globalization;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;
// because of "The Type or Namespace name 'Graph' does not exist in the namespace 'Agilent.SA'"
using Agilent.SA.Graph;
// because of con "BaseType"
using Agilent.SA.MAC;

namespace Agilent.SA.Measurements.Acpr
{
  public class AcpResultFormatter
  {
      /// <summary>
      /// Parameters are looked up by name in this dictionary on every call, so the text follows the
      /// current settings.
      /// </summary>
      private IDataDictionary _data;
      private readonly IAcpResultsHolder _resultsHolder;
      /// <summary>
      /// Cached converter, filled on the first read of AmplitudeUnitConverter or by its setter.
      /// </summary>
      private IAmplitudeUnitConverter _parameterForUnitConversion;

      public AcpResultFormatter(IDataDictionary dataDictionary, IAcpResultsHolder resultsHolder)
    {
      _data = dataDictionary;
      _resultsHolder = resultsHolder;
    }

      /// <summary>
      /// expected to use for GPSA plugin version -> to use Graph.LegendText class by setting
      /// public string FormattedValue {get{return _parameterForUnitConversion.FormattedValue;}} in the above class
      /// </summary>
      public IAmplitudeUnitConverter AmplitudeUnitConverter {
            get
            {
                // The first read wraps the "UnitConversionForYAxisUnit" parameter, and later reads
                // reuse that instance; a value given to the setter replaces it.
                return _parameterForUnitConversion ??
                     (_parameterForUnitConversion = new AmplitudeUnitConverter(_data.SafeGet<IAmplitudeParameter>("UnitConversionForYAxisUnit")));
            }
            set { _parameterForUnitConversion = value; }   
        }



      /// <summary>
      /// Returns the power with a trailing "/" so a bandwidth can be appended, e.g. the fixed path
      /// gives the four-digit power followed by " dBm/".
      /// </summary>
      public string CarrierPow(double totalCarrierPower)
      {
          string carrierPower = "";

          // expected to use for GPSA plugins
          if (_data.Contains("Y Axis Unit"))
          {
              // Value is written before FormattedValue is read, because the formatted text
              // reflects whatever value was last stored in the shared converter.
              AmplitudeUnitConverter.Value = totalCarrierPower;
              carrierPower = AmplitudeUnitConverter.FormattedValue + "/";
          }
          else
          {
              carrierPower = NumericStringFormatter.ToFourDigitsStringWithNanHandling(totalCarrierPower,false) + " dBm/";
          }
          return carrierPower;
      }

        public double CarrierPowerHz(double totalCarrierWidth)
        {
            // Formats the width with the frequency flag set, then parses that text back with the
            // invariant culture, so the number matches the displayed text; CarrierPowerHzUnit
            // supplies its matching unit.
            return double.Parse(NumericStringFormatter.ToFourDigitsStringWithNanHandling(totalCarrierWidth, true), CultureInfo.InvariantCulture);
        }

        public string CarrierPowerHzUnit(double totalCarrierWidth)
        {
            return NumericStringFormatter.FreqUnitString(totalCarrierWidth);
        }

      /// <summary>
      /// returns the string with the format xx.xx dBm/xxx.xx MHz 
      /// </summary>
      public string GetTotalCarrierPowerWithBW()
      {
          string carrierPower = CarrierPow(_resultsHolder.TotalCarrierPower);
          // The width and its unit are derived separately from the same raw value, so number and
          // unit stay consistent.
          string totalCarrierWidth = NumericStringFormatter.ToFourDigitsStringWithNanHandling(_resultsHolder.TotalCarrierWidth,true);
          string unitToDisplay = NumericStringFormatter.FreqUnitString(_resultsHolder.TotalCarrierWidth);

          return string.Format("{0}{1} {2}",carrierPower, totalCarrierWidth, unitToDisplay);
      }

      public string GetTotalCarrierPSD()
      {
          // Subtracts 10·log10(total width in Hz) from total power to get dBm/Hz; for dBm/MHz, 60
          // dB is taken off that correction. E.g. 10 dBm over 5 MHz: 10 − 66.99 = −56.99 dBm/Hz,
          // or 10 − 6.99 = 3.01 dBm/MHz.
          IEnumParameter psdUnitParam = _data.SafeGet<IEnumParameter>("PSD Unit");

          // rbw is assumed to be 1Hz and therefore take away ri log(rbw) from total carrier power 
          double psdInDBHz = 10 * Math.Log10(_resultsHolder.TotalCarrierWidth);
          string psdUnitStr = " dBm/Hz";

          if ((PowerSpectralDensityUnit)psdUnitParam.Value == PowerSpectralDensityUnit.DBmPerMHz)
          {
              psdInDBHz -= 10 * Math.Log10(1000000);
              psdUnitStr = " dBm/MHz";
          }
          // PSD is the total power minus the bandwidth correction, in the unit selected above.
          double value = _resultsHolder.TotalCarrierPower - psdInDBHz;
          string psdStr = NumericStringFormatter.ToFourDigitsStringWithNanHandling(value,false) + psdUnitStr;
          return psdStr;
      }

      public string CarrierPsd()
      {
          // The converter path appends no unit text, while the fixed path appends " dBm".
          double value = _resultsHolder.PsdReference;
          string psdStr = "";

          // expected to use for GPSA plugins
          if (_data.Contains("Y Axis Unit"))
          {
              AmplitudeUnitConverter.Value = value;
              psdStr = AmplitudeUnitConverter.FormattedValue;
          }
          else
          {
              psdStr = NumericStringFormatter.ToFourDigitsStringWithNanHandling(value,false) + " dBm";
          }
          return psdStr;
      }

      /// <summary>
      /// Builds one row per carrier result, in the same order, holding power text, integration
      /// bandwidth and filter.
      /// </summary>
      public CarrierPowerValue[] GetCarrierPowerValues(ICarrierResultsHolder[] carrierResults)
      {
          CarrierPowerValue[] powerValues = new CarrierPowerValue[carrierResults.Length];
          for (int i = 0; i < powerValues.Length; i++)
          {
              powerValues[i] = new CarrierPowerValue();
              string carrierOfReference = "";

              // The carrier-present array is read with the same index i, so it must have at least
              // as many entries as carrierResults.
              AcprDataAccessUtils util = new AcprDataAccessUtils();
              bool isCarrierPresent = ((YesNoType)util.GetCarrierPowerPresentArray(_data)[i].Value).Equals(YesNoType.Yes);

              // Only with peak detector AND Display as relative for Unit, carrier power ratio is displayed on the tab.
              if (isCarrierPresent && _data.Contains("Y Axis Unit"))
              {
                  AmplitudeUnitConverter.Value = carrierResults[i].ResultPower;
                  carrierOfReference = AmplitudeUnitConverter.FormattedValue + " /";
              }
              else if (carrierResults[i].ResultPower == -999)
              {
                  carrierOfReference = string.Format("{0} {1} /", "---", carrierResults[i].ResultUnit);
              }
              else
              {
                  // Power text ends with " /" so the table can show it beside the bandwidth.
                  carrierOfReference = string.Format("{0} {1} /",
                                                   NumericStringFormatter.ToFourDigitsStringWithNanHandling(carrierResults[i].ResultPower,false),
                                                   carrierResults[i].ResultUnit);
              }

              powerValues[i].CarrierPower = carrierOfReference;
              // Bandwidth is formatted like GetTotalCarrierPowerWithBW, as a frequency number
              // followed by its unit.
              powerValues[i].IntegBW = string.Format("{0} {1}",
                                                  NumericStringFormatter.ToFourDigitsStringWithNanHandling(carrierResults[i].IntegBW,true),
                                                  NumericStringFormatter.FreqUnitString(carrierResults[i].IntegBW));
              powerValues[i].Filter = carrierResults[i].Filter.ToString();
          }

          return powerValues;
      }

      /// <summary>
      /// Fills one row per offset result; which fields are read depends on the "AcpMeasurementType"
      /// parameter. Only Aclr and DetailedAclr rows are filled.
      /// </summary>
      public OffsetPowerValue[] GetOffsetPowerValues(IOffsetResultsHolder[] offsetResults)
      {
          // Read once before the loop and applied to every row.
          IEnumParameter measTypeParam = _data.SafeGet<IEnumParameter>("AcpMeasurementType");

          OffsetPowerValue[] powerValues = new OffsetPowerValue[offsetResults.Length];
          for (int i = 0; i < powerValues.Length; i++)
          {
              powerValues[i] = new OffsetPowerValue();
              // MeasType should be branched depending on which acpType is selected.
              if (((MeasurementType)measTypeParam.Value) == MeasurementType.Aclr)
              {
                  string offsetFrequency = string.Format("{0} {1}",
                                                      NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].OffsetFrequency,true),
                                                      NumericStringFormatter.FreqUnitString(offsetResults[i].OffsetFrequency));

                  string integBW = string.Format("{0} {1}",
                                                      NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].IntegBw,true),
                                                      NumericStringFormatter.FreqUnitString(offsetResults[i].IntegBw));

                  string lowerDbc = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].LowerDBc,false);
                  string lowerDbm = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].LowerDBm,false);
                  string upperDbc = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].UpperDBc,false);
                  string upperDbm = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].UpperDBm,false);

                  powerValues[i].OffsetFreq = offsetFrequency;
                  powerValues[i].IntegBW = integBW;
                  powerValues[i].LowerDBc = lowerDbc;
                  powerValues[i].LowerDBm = lowerDbm;
                  powerValues[i].UpperDBc = upperDbc;
                  powerValues[i].UpperDBm = upperDbm;
                  powerValues[i].Filter = offsetResults[i].Filter.ToString();

              }
              else if (((MeasurementType)measTypeParam.Value) == MeasurementType.DetailedAclr)
              {
                  string offsetFrequency = string.Format("{0} {1}",
                                                      NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].OffsetFrequency,true),
                                                      NumericStringFormatter.FreqUnitString(offsetResults[i].OffsetFrequency));

                  string integBW = string.Format("{0} {1}",
                                                      NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].IntegBw,true),
                                                      NumericStringFormatter.FreqUnitString(offsetResults[i].IntegBw));

                  // In detailed mode the relative PSD (dB) goes into the DBc columns and the
                  // absolute PSD into the DBm columns, so the table layout is the same as in Aclr
                  // mode.
                  string lowerDbc = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].LowerRelPsdInDB,false);
                  string lowerDbm = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].LowerAbsPsd,false);
                  string upperDbc = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].UpperRelPsdInDB,false);
                  string upperDbm = NumericStringFormatter.ToFourDigitsStringWithNanHandling(offsetResults[i].UpperAbsPsd,false);

                  powerValues[i].OffsetFreq = offsetFrequency;
                  powerValues[i].IntegBW = integBW;
                  powerValues[i].LowerDBc = lowerDbc;
                  powerValues[i].LowerDBm = lowerDbm;
                  powerValues[i].UpperDBc = upperDbc;
                  powerValues[i].UpperDBm = upperDbm;
                  powerValues[i].Filter = offsetResults[i].Filter.ToString();

              }

              // limit line testing
              // no issue even when MASk type: its row is left empty
              if (powerValues[i].LowerDBc == "-999.0")
                  powerValues[i].LowerDBc = "---";

              // As with the check above, this compares the formatted text, so -999 becomes "---"
              // only when the formatter renders it as exactly "-999.0".
              if (powerValues[i].LowerDBm == "-999.0")
                  powerValues[i].LowerDBm = "---";

              if (powerValues[i].UpperDBc == "-999.0")
                  powerValues[i].UpperDBc = "---";

              if (powerValues[i].UpperDBm == "-999.0")
                  powerValues[i].UpperDBm = "---";
          }

          // The array has the same length and order as offsetResults.
          return powerValues;
      }
 
  }
}
