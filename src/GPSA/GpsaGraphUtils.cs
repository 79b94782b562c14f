using System;
using Agilent.SA.Graph;
using MarkerMode = Agilent.SA.UI.MarkerMode;

namespace Agilent.SA.GPSA
{
	public class GpsaGraphUtils
    {
		/// <summary>
		/// Maps this assembly's MarkerMode onto the graph library's enum (a fixed marker is drawn
		/// as a normal one); any unlisted value falls back to OFF.
		/// </summary>
		public static Graph.MarkerMode UpdateMarkerMode(MarkerMode theMode)
		{
			switch(theMode)
			{
				case MarkerMode.MULTIPLE:
					return Graph.MarkerMode.MULTIPLE;

				case MarkerMode.SINGLE:
				case MarkerMode.Fixed:
                    return Graph.MarkerMode.SINGLE;

                case MarkerMode.THERMAL_NOISE:
                    return Graph.MarkerMode.THERMAL_NOISE;

                case MarkerMode.OFF:
                    return Graph.MarkerMode.OFF;
            }
            return Graph.MarkerMode.OFF;
        }

		// Get the display format string for the start frequncy.
		// get the number of displayed digits based on the ratio of the current span to a fixed span of 200
		public static string GetFrequencyFormatString(double frequency, double span)
		{
			// Example: span 2e6 gives ratio 1e4 and digits 4; frequency 1.5e9 gives exponent 10,
			// so 7 digits are shown.
			double ratio = span/200;
			int digits = (int)(System.Math.Log10(ratio));
			if(digits < 1)
				digits = 1;

			// A frequency of zero makes Log10 negative infinity, and the cast result is then
			// undefined; the Max below keeps at least one digit.
			int exponent = (int)System.Math.Log10(Math.Abs(frequency)) + 1;

			//always have at least one digit
			int digitsToDisplay = Math.Max(1, exponent - digits + 1);
			return "{0:A" + digitsToDisplay.ToString() + "}Hz";
		}

		// Create the start frequency scale annotation. This is needed for displays where the frequency precision is not dynamically scaled
		// EG network analyzer displays where the scaling does not change with span because we want to show a fixed level of resolution over the same range.
		public static string GetStartFrequencyAnnotation(double startFreq, double span)
		{
			// A negative span returns an empty annotation.
			if(span < 0) // span should be positive
				return string.Empty;

			double startFreqAbs = System.Math.Abs(startFreq);
			double stopFreqAbs = System.Math.Abs(startFreq + span);

			double endExponent;
			if(stopFreqAbs < 1)
				endExponent = 0;
			else
				endExponent = EngineeringExponent(stopFreqAbs);

			double fullFrequencyScale = Math.Pow(10, endExponent);
			// A zero start makes this ratio infinite, which takes the showStart branch.
			double freqRatio = stopFreqAbs/startFreqAbs;
			double startFreqScale;
			bool showStart;
			if(freqRatio > 100)
			{
				showStart = true;
				double startExponent = EngineeringExponent(startFreqAbs);
				startFreqScale = Math.Pow(10, startExponent);
			}
			else
			{
				showStart = false;
				startFreqScale = fullFrequencyScale;
			}
			// Guards against a zero scale when the start is zero, so the division below stays
			// defined.
			if(startFreqScale == 0)
				startFreqScale = 1;

			double annotationScale;
			// determine frequency scale based on start frequency and span and ratio
			if(span < 1)
				annotationScale = 1;
			else
			{
				if(showStart)
				{
					if(startFreqAbs == 0)
						annotationScale = 1;
					else
					{
						// scale for least number of significant digits as possible
						double scale = 1;
						double powerScale = 0;
						double startFreqTemp = startFreqAbs;
						// Finds how many trailing zeros the start has: it stops at the first power
						// of ten that leaves a fraction. Example: 2.5e6 gives scale 1e5.
						do
						{
							startFreqTemp /= 10;
							scale *= 10;
							powerScale ++;
						} while(Math.Floor(startFreqTemp) == (startFreqAbs/scale));
						powerScale --;
						scale /= 10; // take it back one order of magnitude
						double freqPowerScale = Math.Ceiling(Math.Log10(startFreqAbs));
						// Caps resolution at five digits below the start's magnitude, so a start
						// with no trailing zeros is not shown to the last hertz.
						double logScale = freqPowerScale - 5; // set minimum annotation resolution
						if(logScale > powerScale)
							annotationScale = Math.Pow(10, logScale);
						else
							annotationScale = scale;
					}
				}
				else
					annotationScale = Math.Pow(10, Math.Floor(Math.Log10(span/2000)));
			}

			string startText;
			if(startFreqScale < annotationScale | showStart)
			{
				double annotationStart = System.Math.Round(startFreq/annotationScale)*annotationScale;
				startText = (annotationStart/startFreqScale).ToString("G");
			}
			else
			{
				// Decimal places equal the decades between the unit scale and the resolution, e.g.
				// 1e9 over 1e3 gives 6.
				int decimals = (int)System.Math.Log10(startFreqScale/annotationScale);
				startText = (startFreq/startFreqScale).ToString("F" + decimals.ToString());
			}
			string unitText = Agilent.SA.Measurements.NumericStringFormatter.FreqUnitString(startFreqScale);
			return startText + " " + unitText;
		}

		public static double EngineeringExponent(double value)
		{
			// Rounds the decade down to a multiple of three, e.g. 2.5e7 gives 6 and 0.5 gives -3.
			return (Math.Floor(Math.Log10(value)/3))*3;
		}
	}
}
