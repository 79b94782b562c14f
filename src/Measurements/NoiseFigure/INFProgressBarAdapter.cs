/*
 * Drives a progress bar: it attaches one, sets its maximum, shows, steps and hides it, and
 * refreshes its text. One HideProgressBar overload takes the bar to hide.
 */
using Agilent.SA.Graph;
using Agilent.SA.Measurements.NoiseFigure;

namespace Agilent.SA.Measurements.NoiseFigure
{
    public interface INFProgressBarAdapter
    {
        void SetProgressBar(IProgressBar progressBar);

        void UpdateProgressBarMax(int max);

        void ShowProgressBar();

        void HideProgressBar();

        void StepProgressBar();

        void HideProgressBar(IProgressBar progressBar);

        void UpdateProgressBarText();
    }
 }
