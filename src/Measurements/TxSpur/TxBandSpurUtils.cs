/*
 * Computes three readouts for the selected marker in a Tx band spur measurement. They are the
 * offset from center frequency, peak minus limit, and peak minus a stored mean power. The code
 * picks a segment, either from the view selection or by finding the one whose start/stop range
 * holds the marker. It then maps the marker's X value to a bin in that segment's peak and limit
 * lists inside ResultTraceArray. When the marker is inactive or lies outside the segment, the
 * amplitudes get a -999 sentinel and the offset gets NaN.
 */
using System;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.TxSpur
{
    public static class TxBandSpurUtils
    {
        /// <summary>
        /// Sentinel amplitude returned when there is no valid readout; the offset uses NaN instead.
        /// </summary>
        private const double ThreeDashVal = -999.0;

        public static void CalcMarkerResults(IDataDictionary data, out double offsetFreq, out double limitAmplitude, out double carrOffsAmplitude, bool checkAllTraces = false)
        {
            IIntParameter selMarkerData = data.SafeGet<IIntParameter>("SelectedMarker");
            IBooleanParameterArray markerState = data.SafeGet<IBooleanParameterArray>("MarkerState");
            // The selected marker number is 1-based, while the parameter arrays are 0-based.
            if (!markerState[selMarkerData.Value - 1].Value)
            {
                //marker inactive
                offsetFreq = double.NaN;
                limitAmplitude = ThreeDashVal;
                carrOffsAmplitude = ThreeDashVal;
                return;
            }
            IDoubleParameterArray markerXArray = data.SafeGet<IDoubleParameterArray>("MarkerAbsX");
            double markerVal = markerXArray[selMarkerData.Value - 1].Value;

            //    read segment start/stop from parameter list 
            int viewSelection = 0;
            IListParameter startFreqList = data.SafeGet<IListParameter>("SetupSpurStartFreqList");
            IListParameter stopFreqList = data.SafeGet<IListParameter>("SetupSpurStopFreqList");
            // By default the segment shown in the view is used. With checkAllTraces set, the code
            // searches for the segment that contains the marker.
            if (!checkAllTraces)
            {
                IEnumParameter selView = data.SafeGet<IEnumParameter>("ViewSelection");
                viewSelection = (int)selView.Value;
            }
            else
            {
                // find the segment for the marker
                for (int i = 0; i < startFreqList.Value.Length; i++)
                {
                    double start = (double)startFreqList.Value[i];
                    double stop = (double)stopFreqList.Value[i];
                    if (markerVal >= start && markerVal <= stop)
                    {
                        viewSelection = i;
                        break;
                    }
                }
            }
            double startFreq = (double)startFreqList.Value[viewSelection];
            double stopFreq = (double)stopFreqList.Value[viewSelection];

            // Rejecting startFreq == stopFreq also keeps the bin calculation below from dividing
            // by zero.
            if (markerVal < startFreq || markerVal > stopFreq || startFreq == stopFreq)
            {
                //marker not over selected data
                offsetFreq = double.NaN;
                limitAmplitude = ThreeDashVal;
                carrOffsAmplitude = ThreeDashVal;
                return;
            }

            //    calculate offset
            IFrequencyParameter centerFreq = data.SafeGet<IFrequencyParameter>("Center Frequency");
            // The difference is divided by 1e6, so a marker at 1.0015e9 with center 1.0e9 gives
            // 1.5.
            double offset = (markerVal - centerFreq.Value) / 1.0e6;

            //    get carrier power test limit users preference
            IDoubleParameter carrPowerData = data.SafeGet<IDoubleParameter>("ResMeanPower");

            //    get trace results + limit for seleted segment
            const int SEGMENT_SPACING = 2; //peak and limit array per segment
            // ResultTraceArray starts with four lists, followed by two per segment: peak, then
            // limit. Segment 1 therefore uses peak index 6 and limit index 7.
            const int INITIAL_SPACING = 4; //start-stop-bin-ref arrays
            SAListParameterArray<double> traceArray = data.SafeGet<SAListParameterArray<double>>("ResultTraceArray");
            //    limit array from TraceArray parameters
            int limitArrayIndex = (viewSelection * SEGMENT_SPACING) + INITIAL_SPACING + 1;
            IListParameter limitArray = traceArray[limitArrayIndex];

            //    peak array (trace A) of the segment, whichever trace the marker is on
            int traceArrayIndex = (viewSelection * SEGMENT_SPACING) + INITIAL_SPACING;
            IListParameter peakArray = traceArray[traceArrayIndex];

            // Linear mapping onto the bins. For example, 1001 points over 1.0e9 to 1.1e9 with the
            // marker at 1.05e9 gives round(1000 × 0.5) = 500.
            int index = (int)Math.Round(((peakArray.Value.Length - 1) * (markerVal - startFreq)) / (stopFreq - startFreq));
            double peak;
            // Each list is checked against its own length, since the peak and limit lists may
            // differ in size. A missing value becomes NaN.
            if (index >= 0 && index < peakArray.Value.Length)
            {
                peak = (double)peakArray.Value[index];
            }
            else
            {
                peak = double.NaN;
            }
            double limitVal;
            if (index >= 0 && index < limitArray.Value.Length)
            {
                limitVal = (double)limitArray.Value[index];
            }
            else
            {
                limitVal = double.NaN;
            }
            //  A - B
            offsetFreq = offset;
            // A NaN peak or limit carries through, so that result is NaN rather than the -999
            // sentinel.
            limitAmplitude = peak - limitVal;
            //  A-D (peak - carrier avg power) D in user preferences, PEAK is current display
            carrOffsAmplitude = peak - carrPowerData.Value;
        }
    } //end class TxBandSpurUtils
} //end namespace Agilent.SA.Measurements.TxSpur
