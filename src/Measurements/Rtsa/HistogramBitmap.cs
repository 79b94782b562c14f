using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Diagnostics;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Agilent.SA.Measurements;
using Agilent.Common.MemoryManager;

namespace Agilent.SA.Measurements.Rtsa
{
	/// <summary>
	/// Generates bitmaps based on RTSA histogram data
	/// </summary>
	public class HistogramBitmap
	{
		/// <summary>
		/// _palette and _argb hold the same colors; _argb keeps them pre-converted so
		/// full-brightness pixels skip ToArgb.
		/// </summary>
		private Color[] _palette;
		private int[] _argb;
		private int[] _mapping;
		private int _blank;
		/// <summary>
		/// Starts at int.MinValue so the first SetPalette always rebuilds; _lastWeight starts at an
		/// impossible weighting so the first conversion always builds a mapping.
		/// </summary>
		private int _lastId = int.MinValue;
		private float _lastWeight = -999.0f;

        /// <summary>
        /// Releases the mapping array if there is one.
        /// </summary>
        public void Compact()
        {
            // The next SetPalette then takes the palette again and rebuilds the mapping, and the
            // next ConvertToBitmap regenerates the spline.
            _mapping = null;
            _lastId = int.MinValue;
            _lastWeight = -999.0f;
        }

		/// <summary>
		/// Sets the color palette to use when generating bitmaps
		/// </summary>
		/// <param name="palette">List of colors to use</param>
		/// <param name="blankColor">Color to assign to a null value.</param>
		public void SetPalette(VersionedPalette palette, Color blankColor)
		{
			// Palettes are compared by Id only, so a changed Colors array with an unchanged Id is
			// ignored.
			if (palette.Id == _lastId)
				return;

			_palette = palette.Colors;
			_blank = blankColor.ToArgb();

			int maxDensityValue = palette.Colors.Length;

			// The arrays are sized once from the first palette; a later palette must not be
			// longer.
			if (_argb == null)
				_argb = new int[maxDensityValue];

			for (int i = 0; i < maxDensityValue; i++)
			{
				_argb[i] = _palette[i].ToArgb();
			}

			if (_mapping == null)
				_mapping = new int[maxDensityValue];

			_lastId = palette.Id;
		}

		/// <summary>
		/// Builds _mapping, which bends the linear density index into a palette index along a
		/// quadratic B-spline; weighting moves the middle control point to change the curve's bow.
		/// </summary>
		private void GenerateSplineMapping(float weighting)
		{
			int paletteLength = _palette.Length;
			int length = _mapping.Length;

			// the mapping curve covers the entries from first up to (not including) last
			int first = 1;
			int last = length;
			// With first = 1 and last = length, curveLength equals length, one point more than the
			// loop uses.
			int curveLength = last - first + 1;

			SimpleSpline.SpPoint[] controlPoints = new SimpleSpline.SpPoint[3];
			for (int i = 0; i < controlPoints.Length; i++)
				controlPoints[i] = new SimpleSpline.SpPoint();

			SimpleSpline.SpPoint[] curve = new SimpleSpline.SpPoint[curveLength];
			for (int i = 0; i < curve.Length; i++)
				curve[i] = new SimpleSpline.SpPoint();

			double xMax = curveLength - 1;
			double yMax = paletteLength - 1;

			// the points on the graph where we are to fit the mapping curve
			controlPoints[0].x = 0.0;
			controlPoints[0].y = 1.0;
			// Weighting 0 puts the middle point at (xMax, 0); weighting 1 puts it at the centre
			// (xMax/2, yMax/2).
			controlPoints[1].x = xMax - weighting * 0.5 * xMax;
			controlPoints[1].y = yMax * weighting * 0.5;
			controlPoints[2].x = xMax;
			controlPoints[2].y = yMax;

			SimpleSpline.CalcBSpline(2, controlPoints, curve);

			// Index 0 takes the start of the curve, and entries from last on repeat the last
			// mapped value.
			int fillValue = (int)curve[0].y;
			for (int i = 0; i < first; i++)
				_mapping[i] = fillValue;

			int curveIndex = 0;
			for (int i = first; i < last; i++)
				_mapping[i] = (int)curve[curveIndex++].y;

			fillValue = _mapping[last - 1];
			for (int i = last; i < length; i++)
				_mapping[i] = fillValue;

			_lastWeight = weighting;
		}

		/// <summary>
		/// Converts an RtsaHistogram to a .Net Bitmap using the palette given
		/// in SetPalette
		/// </summary>
		/// <param name="results">Bitmap to update</param>
		/// <param name="destBitmap">GDI+ Format32bppArgb Bitmap memory (BGRA) scan0</param>
		/// <param name="destSize"># of pixels available from scan0</param>
		/// <param name="persistenceTime">Time constant of decay, ignored if = 0</param>
		/// <param name="weighting">Weighting of the inverse logarithmic palette</param>
		/// <param name="minUserDensity">Bottom end of the inverse logarithmic palette</param>
		/// <param name="maxUserDensity">Top of the inverse logarithmic palette</param>
		[DebuggerHidden]
		public unsafe void ConvertToBitmap(RtsaHistogram results, IntPtr destBitmap, int destSize,
										   float persistenceTime, float weighting,
										   float minUserDensity, float maxUserDensity)
		{
			// results is read below, so null is rejected up front.
			if (results == null)
				throw new ArgumentNullException("results");

			int resultHeight = results.Height;
			int resultWidth = results.Width;
			int pixels = resultHeight * resultWidth;

			// Buffer overflow safety checks
			AssertUtil.DebugAssert("Verify bitmap large enough", destSize >= pixels);

			// Formulas for inverse logarithmic mapping aka "dynamic binning"
			//    logXMax = LOG(256*maximumhuePosition)
			//    logXMin = LOG(0.5 + 256*bottomhuePosition)
			//    f(x) = 255 * (yScaleMin*yScaleRatio - yScaleMax*yScaleRatio - yScaleMin*logXMax + yScaleMax*logXMin) / (logXMin - logXMax)
			float maxDensityValue = _palette.Length - 1;
			// The 0.5 offset keeps the log finite when minUserDensity is 0.
			float logXMin = (float)Math.Log(0.5f + maxDensityValue * minUserDensity);
			float logXMax = (float)Math.Log(maxDensityValue * maxUserDensity);
			float yScaleMin = 1.0f;
			float yScaleMax = maxDensityValue;

			// Retrieve the result histogram
			ArraySegmentEx<float> densities = results.DensityMap;
			float[] densArr = densities.InnerArray();
			int densOff = densities.InnerLowerBound;

			ArraySegmentEx<float> brights = results.BrightMap;
			float[] brightArr = brights.InnerArray();
			int brightOff = brights.InnerLowerBound;

			// The spline is rebuilt only when weighting changes; a palette change alone keeps the
			// old mapping.
			if (_lastWeight != weighting)
				GenerateSplineMapping(weighting);

			// Brightness calculation:
			//    CombineData is 1,000,000 for max; intended that one of these equals 1.0.
			//    Set brightMul to 1.0 / Persistence * 1,000,000 to have brightness fade
			//    depending on graph persistence value.
            float brightMul;
            // Zero or infinite persistence means no fading, so stored brightness is used unscaled.
            if (float.IsInfinity(persistenceTime) || persistenceTime == 0.0f)
            {
                brightMul = 1.0f;
            }
            else
            {
                brightMul = 1.0f / persistenceTime;
            }

			// Loop for every bitmap pixel
            int* dest = (int*)destBitmap.ToPointer();

            // Each batch writes a disjoint pixel range, and the shared arrays are only read, so
            // batches do not interfere.
            ParallelBatch.For(0, pixels, (start, end) =>
                {
                    for (int index = start; index < end; index++)
                    {
                        float density = densArr[index + densOff];
                        // Empty cells get the blank color, which the renderer later makes
                        // transparent.
                        if (density <= 0.0f) // if density is zero
                        {
                            dest[index] = _blank;
                            continue;
                        }

                        // Logarithmically scale density.
                        float X = Math.Max(0.5f, density * maxDensityValue);
                        float logX = (float)Math.Log(X);

                        // Perform inverse mapping
                        float F = (yScaleMin * logX - yScaleMax * logX - yScaleMin * logXMax + yScaleMax * logXMin) / (logXMin - logXMax);

                        // Truncate values to min/max. A top hue position of 0 makes logXMax
                        // -infinity and F NaN: every density is above the top, so it takes the top.
                        if (F < 0.0f)
                            F = 0.0f;
                        if (!(F <= maxDensityValue))
                            F = maxDensityValue;

                        int paletteEntry = (_mapping[(int)F]);
                        // Palette entry 0 is never used for non-empty pixels, so they cannot take
                        // the palette's first color.
                        if (paletteEntry < 1)
                            paletteEntry = 1;
                        if (paletteEntry > maxDensityValue)
                            paletteEntry = (int)maxDensityValue;

                        float bright;
                        bright = brightArr[index + brightOff] * brightMul;

                        // Brightness under 0.5% is treated as fully faded, giving a transparent
                        // black pixel.
                        if (bright < 0.005f)
                            bright = 0.0f;

                        int color;

                        if (bright == 0.0f) // if brightness is zero...
                        {
                            color = 0;
                        }
                        else if (bright == 1.0f) // if maximum brightness is reached...
                        {
                            color = _argb[paletteEntry];
                        }
                        else // Brightness modulation
                        {
                            // Each channel is scaled by brightness and alpha forced to opaque; for
                            // example red 200 at brightness 0.5 becomes 100.
                            int p = _palette[paletteEntry].ToArgb();
                            int r = ((int)(bright * ((p >> 16) & 0xff))) << 16;
                            int g = ((int)(bright * ((p >> 8) & 0xff))) << 8;
                            int b = ((int)(bright * (p & 0xff)));
                            color = unchecked((int)0xff000000 | r | g | b);
                        }

                        dest[index] = color;
                    }
                });
		}
	}
}
