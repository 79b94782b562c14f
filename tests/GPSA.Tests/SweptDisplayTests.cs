using System.Drawing;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.SweptSA;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class SweptDisplayTests
    {
        // As a program joins them: measurement, result data on a display, events, then each
        // frame a sweep and DrawResults.
        [Fact]
        public void EachSweepReachesTheDisplayTraceAndAnnotation()
        {
            var meas = new GPSAMeasurement();
            var display = new GPSADisplay { Size = new Size(600, 400) };
            var result = new SweptMeasResultData(meas, GpsaViewType.SpecAn, display);
            result.InitializeEvents();

            meas.Engine.TakeSweep();
            result.DrawResults();
            Assert.Equal(1001, display.Traces[0].NumValidPoints);
            // The 1 GHz, -20 dBm signal sits at the center point.
            Assert.Equal(1e9, display.Traces[0].RawData[500].X, 0);
            Assert.InRange(display.Traces[0].RawData[500].Y, -21.0, -19.0);
            Assert.Equal("Center 1.000000 GHz", display.Annotation.XAxis.X1.FormatedString);
            Assert.Equal("Span 10.00 MHz", display.Annotation.XAxis.X2.FormatedString);

            meas.DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value = 1.002e9;
            meas.Engine.TakeSweep();
            result.DrawResults();
            // The next sweep is drawn on the new axis: the -45 dBm signal is now at the center.
            Assert.Equal(1.002e9, display.Traces[0].RawData[500].X, 0);
            Assert.InRange(display.Traces[0].RawData[500].Y, -46.0, -44.0);
            Assert.Equal("Center 1.002000 GHz", display.Annotation.XAxis.X1.FormatedString);
        }

        // The trace label follows the trace's detector, and for the average detector the
        // average type.
        [Fact]
        public void TraceLabelShowsTheDetector()
        {
            var meas = new GPSAMeasurement();
            var display = new GPSADisplay { Size = new Size(600, 400) };
            var result = new SweptMeasResultData(meas, GpsaViewType.SpecAn, display);
            result.InitializeEvents();
            Assert.Equal("NORM", display.Traces[0].Label.Name);

            meas.DataDictionary.SafeGet<IEnumParameterArray>("Detector")[0].Value = Detector.Average;
            Assert.Equal("LG AVG", display.Traces[0].Label.Name);
            meas.DataDictionary.SafeGet<IEnumParameter>("Average Type").Value = AverageType.Voltage;
            Assert.Equal("VAVG", display.Traces[0].Label.Name);
            Assert.Equal("PEAK", DisplayUtils.DetectorAnnotation(Detector.PosPeak, AverageType.Log, TraceMathMode.None));
        }
    }
}
