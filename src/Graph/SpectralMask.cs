using System;
using System.Drawing;
using Agilent.SA.Application.Controls;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.Graph
{
    /// <summary>
    /// The frequency mask of a spectral graph: an upper and a lower line of (frequency,
    /// amplitude) points, shaded in the spectral or density colour while the mask is on.
    /// </summary>
    public class SpectralMask
    {
        private double[] m_upperFreq = new double[0];
        private double[] m_upperAmpl = new double[0];
        private double[] m_lowerFreq = new double[0];
        private double[] m_lowerAmpl = new double[0];

        /// <summary>Raised when the mask points change.</summary>
        public event EventHandler MaskValuesUpdated;

        /// <summary>Whether the mask is drawn.</summary>
        public bool MaskState { get; set; }

        /// <summary>Whether the mask triggers.</summary>
        public bool MaskTrigger { get; set; }

        /// <summary>Whether the mask is edited graphically or numerically.</summary>
        public FmtGraphicalControl FmtGraphControl { get; set; }

        /// <summary>Spectral or density mask.</summary>
        public FmtMaskType MaskType { get; set; }

        /// <summary>Whether the trigger fires inside or outside the mask.</summary>
        public FmtTriggerMask TriggerMask { get; set; }

        /// <summary>Theme setting of the mask.</summary>
        public IEnumParameter Themes { get; set; }

        /// <summary>Red of the spectral mask.</summary>
        public int MaskSpectralRed { get; set; }

        /// <summary>Green of the spectral mask.</summary>
        public int MaskSpectralGreen { get; set; }

        /// <summary>Blue of the spectral mask.</summary>
        public int MaskSpectralBlue { get; set; }

        /// <summary>Red of the density mask.</summary>
        public int MaskDensityRed { get; set; }

        /// <summary>Green of the density mask.</summary>
        public int MaskDensityGreen { get; set; }

        /// <summary>Blue of the density mask.</summary>
        public int MaskDensityBlue { get; set; }

        /// <summary>Hue of the spectral mask.</summary>
        public double MaskSpectralHue { get; set; }

        /// <summary>Hue of the density mask.</summary>
        public double MaskDensityHue { get; set; }

        /// <summary>Opacity (0..100) of the spectral mask.</summary>
        public double MaskSpectralOpacity { get; set; }

        /// <summary>Opacity (0..100) of the density mask.</summary>
        public double MaskDensityOpacity { get; set; }

        /// <summary>Opacity of the spectral mask while edited.</summary>
        public double MaskSpectralEditorOpacity { get; set; }

        /// <summary>Opacity of the density mask while edited.</summary>
        public double MaskDensityEditorOpacity { get; set; }

        /// <summary>Whether the opacity is previewed.</summary>
        public bool MaskOpacityPreview { get; set; }

        /// <summary>Frequencies of the upper mask.</summary>
        public double[] UpperFreqValues
        {
            get { return m_upperFreq; }
        }

        /// <summary>Amplitudes of the upper mask.</summary>
        public double[] UpperAmplValues
        {
            get { return m_upperAmpl; }
        }

        /// <summary>Frequencies of the lower mask.</summary>
        public double[] LowerFreqValues
        {
            get { return m_lowerFreq; }
        }

        /// <summary>Amplitudes of the lower mask.</summary>
        public double[] LowerAmplValues
        {
            get { return m_lowerAmpl; }
        }

        /// <summary>
        /// Sets the mask points and reports the change.
        /// </summary>
        public void UpdateMaskData(double[] upperFreq, double[] upperAmpl, double[] lowerFreq, double[] lowerAmpl)
        {
            m_upperFreq = upperFreq;
            m_upperAmpl = upperAmpl;
            m_lowerFreq = lowerFreq;
            m_lowerAmpl = lowerAmpl;
            if (MaskValuesUpdated != null)
            {
                MaskValuesUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shades the area above the upper mask and below the lower mask while the mask is on.
        /// </summary>
        public void Draw(CoordMap m, Graphics g)
        {
            if (!MaskState)
            {
                return;
            }
            bool density = MaskType == FmtMaskType.Density;
            double opacity = density ? MaskDensityOpacity : MaskSpectralOpacity;
            int alpha = Math.Max(0, Math.Min(255, (int)(opacity * 2.55)));
            Color color = density
                ? Color.FromArgb(alpha, Clamp(MaskDensityRed), Clamp(MaskDensityGreen), Clamp(MaskDensityBlue))
                : Color.FromArgb(alpha, Clamp(MaskSpectralRed), Clamp(MaskSpectralGreen), Clamp(MaskSpectralBlue));
            using (Brush brush = new SolidBrush(color))
            {
                // A mask reaching past the reference level or the bottom shades the graticule only.
                Region clip = g.Clip;
                g.IntersectClip(Rectangle.FromLTRB(m.HorzIntRange.RangeBegin, m.VertIntRange.RangeBegin, m.HorzIntRange.RangeEnd, m.VertIntRange.RangeEnd));
                Shade(m, g, brush, m_upperFreq, m_upperAmpl, m.VertIntRange.RangeBegin);
                Shade(m, g, brush, m_lowerFreq, m_lowerAmpl, m.VertIntRange.RangeEnd);
                g.Clip = clip;
            }
        }

        private static void Shade(CoordMap m, Graphics g, Brush brush, double[] freq, double[] ampl, int edge)
        {
            int n = Math.Min(freq.Length, ampl.Length);
            if (n < 2)
            {
                return;
            }
            PointF[] polygon = new PointF[n + 2];
            for (int i = 0; i < n; i++)
            {
                polygon[i] = m.TransformStr(new PointDStr(freq[i], ampl[i]));
            }
            polygon[n] = new PointF(polygon[n - 1].X, edge);
            polygon[n + 1] = new PointF(polygon[0].X, edge);
            g.FillPolygon(brush, polygon);
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }
    }
}
