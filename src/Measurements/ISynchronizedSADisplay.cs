using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Xsa.Presentation.BaseColor;
using Xsa.Presentation.DrawEngineBase;

namespace Agilent.SA.Measurements
{
    /// <summary>
    /// Data display with spectrogram interface
    /// </summary>
    public interface ISynchronizedSADisplay
    {
        /// <summary>
        /// Draw spectrogram or normal trace
        /// </summary>
        bool DrawSpectrogramColorBar { set; }

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateLeftColorBarColors(Xsa.Presentation.BaseColor.Color[] userColors);

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateLeftColorBarColors(System.Drawing.Color[] userColors);

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateLeftColorBarColors(System.Windows.Media.Color[] userColors);

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateRightColorBarColors(Xsa.Presentation.BaseColor.Color[] userColors);

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateRightColorBarColors(System.Drawing.Color[] userColors);

        /// <summary>
        /// Update Color bar's colors.
        /// </summary>
        void UpdateRightColorBarColors(System.Windows.Media.Color[] userColors);

        /// <summary>
        /// Repaint flag.
        /// </summary>
        bool DirtyFlag { get; set; }

        /// <summary>
        /// Y-axis minimum, presumably in linear units, which the spectrogram color mapping uses.
        /// </summary>
        double YMinLin { get; }

        /// <summary>
        /// Y-axis maximum, the linear counterpart of YMinLin.
        /// </summary>
        double YMaxLin { get; }

        /// <summary>
        /// Return current X axis start frequency setting.
        /// </summary>
        double StartFreqXRange { get; }

        /// <summary>
        /// Return current X axis Stop frequency setting.
        /// </summary>
        double StopFreqXRange { get; }

        /// <summary>
        /// Sets the GTC draw engine adapter.
        /// </summary>
        GTCDrawEngineAdapter SpectrogramDrawEngine { get; set; }
    }
}
