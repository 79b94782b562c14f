/*
 * Formats waveform measurement results as display strings. The constructor caches parameter
 * references from the data dictionary, and each getter picks which ones to show by the DirectADC
 * flag. With direct ADC on, mean power and peak-to-mean show only their unit, max and min use the
 * IQ power parameters, and the ADC full-scale getters return database values. With it off, the
 * full-scale getters return empty text. Every visibility getter returns true, leaving mode
 * handling to the text getters.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.Waveform
{
    public class WaveformResultProvider
    {
        private IDataDictionary _data;

        private IAmplitudeParameter _meanPower;
        private IRelativeAmplitudeParameter _pkToMean;
        private IAmplitudeParameter _maxPt;
        private IAmplitudeParameter _minPt;
        private IAmplitudeParameter _dBFS;
        private IAmplitudeParameter _maxCurrentIQPwr;
        private IAmplitudeParameter _minCurrentIQPwr;
        private IBooleanParameter _directAdcState;
        private IBooleanParameter _isDirty;

        public WaveformResultProvider(IDataDictionary data)
        {
            _data = data;
            InitializeParameters();
        }

        private void InitializeParameters()
        {
            _meanPower = _data.SafeGet<IAmplitudeParameter>("WAV_MeanPwr");
            _pkToMean = _data.SafeGet<IRelativeAmplitudeParameter>("WAV_PeakToMean");
            _maxPt = _data.SafeGet<IAmplitudeParameter>("WAV_MaxCurPwr");
            _minPt = _data.SafeGet<IAmplitudeParameter>("WAV_MinCUrPwr");
            _isDirty = _data.SafeGet<IBooleanParameter>("DirtyMarker");
            _directAdcState = _data.SafeGet<IBooleanParameter>("DirectADC");
            _dBFS = _data.SafeGet<IAmplitudeParameter>("dBFs");
            _maxCurrentIQPwr = _data.SafeGet<IAmplitudeParameter>("WAV_MaxCurrentIQPwr");
            _minCurrentIQPwr = _data.SafeGet<IAmplitudeParameter>("WAV_MinCurrentIQPwr");
        }

        public string GetMeanPower()
        {
            // With direct ADC on, only the unit with its leading space is returned.
            String output = " dBm";
            if (!_directAdcState.Value)
            {
                output = _meanPower.Value.ToString() + " dBm";
            }
            return output;
        }

        /// <summary>
        /// Always visible; direct-ADC mode is handled by blanking the value in GetMeanPower
        /// instead.
        /// </summary>
        public bool GetMeanPowerVisible()
        {
            return true;
        }

        public string GetMaxPower()
        {
            String output = " dBm";

            if (_directAdcState.Value)
            {
                // G4 keeps four significant digits, so -12.3456 becomes "-12.35 dBm".
                output = String.Format("{0:G4}", _maxCurrentIQPwr.Value) + " dBm";
            }
            else
            {
                output = String.Format("{0:G4}", _maxPt.Value) + " dBm";
            }
            return output;
        }

        public string GetMinPower()
        {
            String output = " dBm";

            if (_directAdcState.Value)
            {
                output = String.Format("{0:G4}", _minCurrentIQPwr.Value) + " dBm";
            }
            else
            {
                output = String.Format("{0:G4}", _minPt.Value) + " dBm";
            }
            return output;
        }

        public string GetPeakToMean()
        {
            String output = " dB";
            if (!_directAdcState.Value)
            {
                // Plain concatenation uses the value's default text, with none of the G4 rounding
                // used for max and min.
                output = _pkToMean.Value + " dB";
            }
            return output;
        }

        public bool GetPeakToMeanVisible()
        {
            return true;
        }

        public string GetAdcFullScalePos()
        {
            String output = "";
            // The IF database is looked up on every call rather than cached in the constructor,
            // and this happens even when direct ADC is off.
            ActiveIFDatabase db = _data.SafeGet<ActiveIFDatabase>("ActiveIFDB");
            if (_directAdcState.Value)
            {
                // Full-scale text is produced only in direct-ADC mode; otherwise the result stays
                // empty.
                output = db.CurrentPosFullScale.ToString();
            }
            return output;   
        }

        public bool GetAdcFullScalePosVisible()
        {
            return true;
        }

        public string GetAdcFullScaleNeg()
        {
            String output = "";
            ActiveIFDatabase db = _data.SafeGet<ActiveIFDatabase>("ActiveIFDB");
            if (_directAdcState.Value)
            {
                output = db.CurrentNegFullScale.ToString();
            }
            return output;
        }

        public bool GetAdcFullScaleNegVisible()
        {
            return true;
        }
    }
}
