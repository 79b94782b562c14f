using System;
using Agilent.SA.Graph;

namespace Agilent.SA.Measurements.NoiseFigure
{
    /// <summary>
    /// Noise Figure Progress Bar Item
    /// </summary>
    public interface IProgressBar
    {
        /// <summary>
        /// The expected order is reset, then set the max, then advance step by step.
        /// </summary>
        void ResetProgressBar();

        void SetProgressMax(int max);

        void AdvanceProgressBar();

        void UpdateText();
    }
}
