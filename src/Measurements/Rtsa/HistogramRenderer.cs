using System;
using System.Drawing;
using Agilent.SA.GPSA;
using Agilent.SA.Types;
using System.Drawing.Imaging;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.Rtsa
{
	/// <summary>
	/// Renders histogram data to a graphics context
	/// </summary>
    public class HistogramRenderer : IDisposable
    {
        private double _refHuePosition;
        private double _bottomHuePosition;
        private double _histWeight;
		private float _persistence;
        private bool _forcePaint;
        private long _updates;
        private bool _active;
        private RtsaResults _results;
        /// <summary>
        /// Starts at 1000, which is treated as the edition already painted; ForcePaint or any other
        /// edition causes a repaint.
        /// </summary>
        private ulong _histUpdates = 1000;
        private ulong _resultHistOverride;
        private HistogramBitmap _histogramBitmap;
        private HistogramPalette _palGen;
        private Bitmap _bitmap;

        public double RefHuePosition
        {
            get { return _refHuePosition; }
            set { _refHuePosition = value; }
        }

        public double BottomHuePosition
        {
            get { return _bottomHuePosition; }
            set { _bottomHuePosition = value; }
        }
        public double HistWeight
        {
            get { return _histWeight; }
            set { _histWeight = value; }
        }

        public float Persistence
        {
            get { return _persistence; }
            set { _persistence = value; }
        }
        public bool ForcePaint
        {
            get { return _forcePaint; }
            set { _forcePaint = value; }
        }
        public long Updates
        {
            get { return _updates; }
            set { _updates = value; }
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public RtsaResults ResultData
        {
            get { return _results; }
            set { _results = value; }
        }

        /// <summary>
        /// When nonzero, replaces the results' edition when deciding whether a repaint is needed.
        /// </summary>
        public ulong ResultEditionOverride
        {
            get { return _resultHistOverride; }
            set { _resultHistOverride = value; }
        }

        public HistogramPalette PaletteGenerator
        {
            get { return _palGen; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HistogramRenderer()
        {
            _histogramBitmap = new HistogramBitmap();
            _palGen = new HistogramPalette();
            _histUpdates = 1000;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }
        #endregion

        /// <summary>
        /// Renders the histogram result to the graphics context given.
        /// </summary>
        /// <param name="graphics">Where to draw the histogram</param>
		/// <param name="drawArea">The area of the output to draw to</param>
        /// <remarks>Supports HardCopy, so must work even if Graphics.Visible not true.</remarks>
        public void DrawHistogram(Graphics graphics, Rectangle drawArea)
        {
            // Check for valid drawing conditions.
            if (_results == null || !_active)
            {
                return;
            }

            // Check for valid result
            if (_results.Histogram.DensityMap.InnerArray() == null)
            {
                return;
            }

            // Reading Palette regenerates it if settings changed, and SetPalette ignores it if the
            // id is unchanged.
            _histogramBitmap.SetPalette(_palGen.Palette, _palGen.BlankColor);

			// Held while reading the histogram, so the data is not changed during conversion.
			lock (this._results.Syncroot)
			{
				// Test if anything changed.
				ulong curEdition;
				curEdition = _resultHistOverride > 0 ? _resultHistOverride : _results.EditionUncleared;
				// Repaint only when the edition differs from the last painted one or a repaint was
				// forced; otherwise the cached bitmap is reused.
				bool doPaint = (_histUpdates != curEdition) || _forcePaint;

				if (doPaint)
				{
					RtsaHistogram histogram = _results.Histogram;

					int resultHeight = histogram.Height;
					int resultWidth = histogram.Width;
					int pixels = resultHeight * resultWidth;

					// Create the bitmap the right size

					if (_bitmap == null || _bitmap.Width != resultWidth || _bitmap.Height != resultHeight)
					{
						if (_bitmap != null)
							_bitmap.Dispose();
						_bitmap = new Bitmap(resultWidth, resultHeight);
					}

					try
					{
						// Lock the bitmap for writing and get its address and convert to bitmap
						// Must have dest array bounds checking disabled...
						// This should be safe - the bitmap could be disposed while we paint, but not while the measurement is running...
						// the other case (when we unlock it) will lock it again before using the pointer.
						BitmapData data = _bitmap.LockBits(new Rectangle(0, 0, resultWidth, resultHeight),
														   ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
						// Unlocked also when the conversion throws, so the next paint can lock it again.
						try
						{
							_histogramBitmap.ConvertToBitmap(histogram, data.Scan0, pixels, _persistence, (float)_histWeight,
															 (float)_bottomHuePosition, (float)_refHuePosition);
						}
						finally
						{
							_bitmap.UnlockBits(data);
						}
						// Blank-colored pixels become transparent so the background shows through
						// empty cells.
						_bitmap.MakeTransparent(_palGen.BlankColor);
					}
					catch (InvalidOperationException)
					{
						// On failure the edition is not recorded and ForcePaint stays set, so the
						// next call retries.
						_forcePaint = true;
						return;
					}
					catch (ArgumentException)
					{
						_forcePaint = true;
						return;
					}
					// Recorded only after a successful conversion.
					_histUpdates = curEdition;
					_forcePaint = false;
				}
			}
            try
            {
                // Reduce interpolation since we are showing what the data is
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

				// Draw the bitmap
				Rectangle r = drawArea;
				// The three points map the bitmap's top row to the bottom of the area, flipping it
				// vertically so row 0 is drawn at the bottom.
				Point[] destinationPoints = {
												new Point(r.Left, r.Bottom), // destination for upper-left point of original
												new Point(r.Right, r.Bottom), // destination for upper-right point of original
												new Point(r.Left, r.Top), // destination for lower-left point of original
											};

				graphics.DrawImage(_bitmap, destinationPoints);

				_updates++;
            }
            catch (InvalidOperationException)
            {
                // A failed draw forces a full repaint on the next call.
                _forcePaint = true;
            }
            catch (ArgumentException)
            {
                _forcePaint = true;
            }
        }
    }

}
