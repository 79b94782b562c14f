using System;
using System.Linq;
using System.Drawing;

using Agilent.SA.GPSA;
using Agilent.SA.Types;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.Rtsa
{
    /// <summary>
    /// Id is bumped on every regeneration; HistogramBitmap compares it to detect a new palette.
    /// </summary>
    public class VersionedPalette
    {
        public Color[] Colors;
        public int Id;
    }

	/// <summary>
	/// Generates a palette from user settings
	/// </summary>
	public class HistogramPalette
	{
		/// <summary>
        /// Constructor
        /// </summary>
        public HistogramPalette()
        {
            _coolColors = new Color[] { Color.Red, Color.Yellow, Color.Cyan, Color.Blue };
            _hotColors = new Color[] { Color.Blue, Color.Cyan, Color.Yellow, Color.Red };
            _grayColors = new Color[] { Color.FromArgb(48, 48, 48), Color.FromArgb(96, 96, 96), Color.FromArgb(128, 128, 128), Color.White };
            _radarColors = new Color[] { Color.DarkGreen, Color.FromArgb(0, 255, 0), Color.Yellow, Color.Red };
            _fireColors = new Color[] { Color.FromArgb(70, 0, 0), Color.OrangeRed, Color.Yellow, Color.LightYellow };
            _frostColors = new Color[] { Color.FromArgb(20, 0, 70), Color.FromArgb(50, 50, 120), Color.FromArgb(175, 170, 255), Color.White };

            _blankColor = Color.Black;
            // 0x4000 is 16384 entries, indices 0 to 16383.
            _activeColors = new Color[ActiveColorSize];

            _rebuildPalette = true;

            _versionedPalette = new VersionedPalette();
            // The same array is reused, so regeneration changes colors in place and only Id
            // signals it.
            _versionedPalette.Colors = _activeColors;
            _versionedPalette.Id = _lastId;
        }

#region Public Properties
        /// <summary>
        /// Sets the Theme
        /// </summary>
        public Themes Theme
        {
            set
            {
                _theme = value;
                // Setters only mark the palette stale; it is rebuilt lazily when Palette is read.
                _rebuildPalette = true;
            }
        }

        /// <summary>
        /// Sets the user-selected color palette
        /// </summary>
        public RtsaColorPalette UserPalette
        {
            set
            {
                _userPalette = value;
                _rebuildPalette = true;
            }
        }

        public Color BlankColor
        {
            get {return _blankColor;}
        }

		/// <summary>
		/// Every read may regenerate the palette and bump its Id.
		/// </summary>
		public VersionedPalette Palette
		{
			get
			{
				GeneratePalette();
				return _versionedPalette;
			}
		}
#endregion

        // Active colors array and number of entries
        private Color[] _activeColors;
        private const int ActiveColorSize = 0x4000;

        // Blank color can vary but always contrasts with foreground
        private Color _blankColor;

        // Indicates a change was made to something that would cause palette generation
        private bool _rebuildPalette;

        // Pre-defined colors for viewing histogram - cool, hot, gray, and radar, fire, frost
        private Color[] _coolColors;
        private Color[] _hotColors;
        private Color[] _grayColors;
        private Color[] _radarColors;
        private Color[] _fireColors;
        private Color[] _frostColors;

        // User-defined color set and actual
        private RtsaColorPalette _userPalette;
        private RtsaColorPalette _actualPalette;

        // Theme, foreground and background
        private Themes _theme;

		// Last palette we generated
		private int _lastId;

		// checked by HistogramBitmap for change notifications
		private VersionedPalette _versionedPalette;

#region Internal/Private functions

		public void GeneratePalette()
        {
            // Make no changes if we don't need to
            if (!_rebuildPalette)
            {
                return;
            }

            // Transform Theme and User choice to real colors
            switch (_theme)
            {
                case Themes.Custom:
                case Themes.Fluorescent:
                {
                    // Custom and fluorescent themes use the user's palette; inverted variants swap
                    // the blank color to white to contrast.
                    _actualPalette = _userPalette;
                    _blankColor = Color.Black;
                }
                break;

                case Themes.CustomInverted:
                case Themes.FluorescentInverted:
                {
                    _actualPalette = _userPalette;
                    _blankColor = Color.White;
                }
                break;

                // Presentation themes always use gray whatever the user chose.
                case Themes.Presentation:
                {
                    _blankColor = Color.Black;
                    _actualPalette = RtsaColorPalette.Gray;
                }
                break;

                case Themes.PresentationInverted:
                {
                    _blankColor = Color.White;
                    _actualPalette = RtsaColorPalette.Gray;
                }
                break;

                default:
                {
                    AssertUtil.DebugAssert("Invalid theme value", false);
                    _actualPalette = _userPalette;
                    _blankColor = Color.Black;
                }
                break;
            }

			// Simple generation

            Color[] scheme;
            switch (_actualPalette)
			{
                case RtsaColorPalette.Hot: scheme = _hotColors; break;
                case RtsaColorPalette.Gray: scheme = _grayColors; break;
                case RtsaColorPalette.Radar: scheme = _radarColors; break;
                case RtsaColorPalette.Fire: scheme = _fireColors; break;
                case RtsaColorPalette.Frost: scheme = _frostColors; break;
                // Any unlisted palette, including Cool, falls back to the cool scheme.
                default: scheme = _coolColors; break;
            }

            #region New 3-color palette generator
            // Use conversion map 16383/3 = 5461
            SimpleGradient(scheme[0], scheme[1], _activeColors, 0, 5461);
            SimpleGradient(scheme[1], scheme[2], _activeColors, 5461, 10922);
            SimpleGradient(scheme[2], scheme[3], _activeColors, 10922, 16383);
            #endregion

			_rebuildPalette = false;
			// Id changes only after all entries are written.
			_versionedPalette.Id++;
        }

        /// <summary>
        /// Creates a simple gradient from start to end including both endpoints.
        /// Doesn't touch entries before or after (ie., capable of making partial gradients)
        /// </summary>
        /// <param name="start">First value (destStart)</param>
        /// <param name="end">Last value (destEnd)</param>
        /// <param name="dest">Destination array</param>
        /// <param name="destStart">First dest index</param>
        /// <param name="destEnd">Last dest index</param>
        private static void SimpleGradient(Color start, Color end, Color[] dest, int destStart = 0, int destEnd = int.MaxValue)
        {
            int span;
            int i;

            // Clip to prevent overrun
            if (destEnd > (dest.Length - 1))
            {
                destEnd = dest.Length - 1;
            }

            span = destEnd - destStart;
            // A one-entry segment gets only the start color.
            if (span == 0)
            {
                dest[destStart] = start;
                return;
            }

            // Start and end are the same color
            if (start.Equals(end))
            {
                for (i = destStart; i <= destEnd; i++)
                {
                    dest[i] = start;
                }
                return;
            }

            // Linear interpolation of each color component
            float redStart = start.R;
            float redDelta = end.R - redStart;
            float greenStart = start.G;
            float greenDelta = end.G - greenStart;
            float blueStart = start.B;
            float blueDelta = end.B - blueStart;
            float spanLength = span;

            for (i = destStart; i <= destEnd; i++)
            {
                // The fraction runs 0 to 1 inclusive, so both end colors land exactly; for 0 to
                // 5461 the midpoint 2730 gets about half of each delta.
                float fraction = (i - destStart) / spanLength;
                float red = redStart + fraction * redDelta;
                float green = greenStart + fraction * greenDelta;
                float blue = blueStart + fraction * blueDelta;
                // Channels are truncated, and alpha is always opaque.
                dest[i] = Color.FromArgb((int)red, (int)green, (int)blue);
            }
        }
        #endregion
    }
}
