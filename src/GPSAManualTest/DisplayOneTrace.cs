using System;

using Agilent.SA.GPSA;

namespace GPSAManualTest
{
    /// <summary>
    /// This is the SA simulator interface to be used locally for debugging.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")] // Prevent Designer/serializer from generating a .Designer.cs for this form.
    public class DisplayOneTrace : Agilent.SA.GPSA.GPSADisplay
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayOneTrace()
        {
            Title = "One Trace Display";
        }

        /// <summary>
        /// Called by framework to update display; sets up x-range and traces as needed before drawing.
        /// </summary>
        /// <param name="measResult">Measurement Result Object</param>
        public override void Update(object measResult)
        {
            // The framework passes the engine itself as the result object; any other type throws
            // InvalidCastException here.
            GpsaEngine result = (GpsaEngine)measResult;

            //Set up the x range of display
            const int traceIndex = 0;
            double center = result.Sweep.Inputs.CenterFrequency;
            double span = result.Sweep.Inputs.Span;
            // A positive span gives a frequency axis centered on CenterFrequency, e.g. center 1
            // GHz and span 20 MHz give 990 MHz to 1010 MHz.
            if (span > 0)
            {
                SetUpXRange(center - span / 2.0, center + span / 2.0);
            }
            else // zerospan
            {
                // With zero or negative span the axis is time, running from 0 to the sweep time.
                SetUpXRange(0, result.Sweep.Inputs.SweepTime);
            }

            // With maxPoints 0 and cleared false, the trace draws its own valid points.
            UpdateTraces(new UserTrace[] { result.UserTraces[traceIndex] }, 0 /* maxPoints */, false /* cleared */);

            // Marks the display for redraw after the new range and trace are set.
            DirtyFlag = true;
        }
    }
}
