/*
 * Sets a colour's HSL saturation while keeping its hue, lightness and alpha. ModifySaturation
 * turns lightness and the clamped saturation into a low and high channel level, and ToByte places
 * each channel between them by its shifted hue.
 */
using System;
using System.Drawing;

namespace Agilent.SA.FrameworkPresentation
{
    /// <summary>
    /// Colour changes in hue, saturation and lightness.
    /// </summary>
    public static class RGBHSL
    {
        /// <summary>
        /// The colour with its HSL saturation set to a value from 0 to 1; hue, lightness and
        /// alpha stay.
        /// </summary>
        public static Color ModifySaturation(Color color, double saturation)
        {
            double hue = color.GetHue() / 360.0;
            double lightness = color.GetBrightness();
            double s = Math.Max(0.0, Math.Min(1.0, saturation));
            // q is the high channel level and p the low one; lightness 0.5 with s 0.35 gives q
            // 0.675 and p 0.325.
            double q = lightness < 0.5 ? lightness * (1 + s) : lightness + s - lightness * s;
            double p = 2 * lightness - q;
            // Red, green and blue read the hue shifted by +1/3, 0 and −1/3 of a turn.
            return Color.FromArgb(color.A, ToByte(p, q, hue + 1.0 / 3), ToByte(p, q, hue), ToByte(p, q, hue - 1.0 / 3));
        }

        private static int ToByte(double p, double q, double t)
        {
            // A shifted hue can fall outside 0..1, so it is wrapped back by one turn.
            if (t < 0)
            {
                t += 1;
            }
            if (t > 1)
            {
                t -= 1;
            }
            double v;
            if (t < 1.0 / 6)
            {
                v = p + (q - p) * 6 * t;
            }
            else if (t < 0.5)
            {
                v = q;
            }
            else if (t < 2.0 / 3)
            {
                v = p + (q - p) * (2.0 / 3 - t) * 6;
            }
            else
            {
                v = p;
            }
            return (int)Math.Round(Math.Max(0.0, Math.Min(1.0, v)) * 255);
        }
    }
}
