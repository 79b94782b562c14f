// Stands in for the noise-figure measurement's dialog helper: the measurement side that asks for
// message boxes and drives progress bars by raising these events.
namespace Agilent.SA.Utils
{
    using System;
    using Agilent.SA.Measurements.NoiseFigure;

    /// <summary>
    /// Raises the noise-figure dialog and progress-bar events; a message with no listener is
    /// answered with <see cref="NFDialogResult.None"/>.
    /// </summary>
    public class NFDialogHelper : INFDialogHelper
    {
        /// <inheritdoc/>
        public event Action<NoiseFigureEnums.NFProgressBarType> SetProgressBarEvent;

        /// <inheritdoc/>
        public event Action UpdateProgressBarTextEvent;

        /// <inheritdoc/>
        public event Action<int> UpdateProgressBarMaxEvent;

        /// <inheritdoc/>
        public event Action ShowProgressBarEvent;

        /// <inheritdoc/>
        public event Action<object> HideProgressBarEvent;

        /// <inheritdoc/>
        public event Action StepProgressBarEvent;

        /// <inheritdoc/>
        public event Func<NFDialogResult> ShowCalMessageEvent;

        /// <inheritdoc/>
        public event Func<NFDialogResult> ShowPreselMessageEvent;

        /// <inheritdoc/>
        public event Func<NFDialogResult> ShowManualModeMessageEvent;

        /// <inheritdoc/>
        public event Func<NFDialogResult> ShowDelUserCalMsgEvent;

        /// <inheritdoc/>
        public event Func<NFDialogResult> ShowCalProfilesMessageEvent;

        /// <inheritdoc/>
        public event Action ShowManualModeCompletedMessageEvent;

        /// <inheritdoc/>
        public event Action ManualModeAbortEvent;

        /// <inheritdoc/>
        public event Action ManualModeContEvent;

        /// <summary>Chooses the progress bar of an operation.</summary>
        public void SetProgressBar(NoiseFigureEnums.NFProgressBarType type)
        {
            SetProgressBarEvent?.Invoke(type);
        }

        /// <summary>Relabels the chosen progress bar.</summary>
        public void UpdateProgressBarText()
        {
            UpdateProgressBarTextEvent?.Invoke();
        }

        /// <summary>Sets the number of steps of the chosen progress bar.</summary>
        public void UpdateProgressBarMax(int max)
        {
            UpdateProgressBarMaxEvent?.Invoke(max);
        }

        /// <summary>Shows the chosen progress bar.</summary>
        public void ShowProgressBar()
        {
            ShowProgressBarEvent?.Invoke();
        }

        /// <summary>Hides the bar of an NFProgressBarType, or the chosen bar for null.</summary>
        public void HideProgressBar(object progressBarType)
        {
            HideProgressBarEvent?.Invoke(progressBarType);
        }

        /// <summary>Advances the chosen progress bar by one step.</summary>
        public void StepProgressBar()
        {
            StepProgressBarEvent?.Invoke();
        }

        /// <summary>Asks before a calibration.</summary>
        public NFDialogResult ShowCalMessage()
        {
            return Ask(ShowCalMessageEvent);
        }

        /// <summary>Asks before optimizing the preselector.</summary>
        public NFDialogResult ShowPreselMessage()
        {
            return Ask(ShowPreselMessageEvent);
        }

        /// <summary>Asks the user to set up the next manual-mode step.</summary>
        public NFDialogResult ShowManualModeMessage()
        {
            return Ask(ShowManualModeMessageEvent);
        }

        /// <summary>Asks before deleting the user calibration.</summary>
        public NFDialogResult ShowDelUserCalMsg()
        {
            return Ask(ShowDelUserCalMsgEvent);
        }

        /// <summary>Asks before a calibration from the calibration profiles.</summary>
        public NFDialogResult ShowCalProfilesMessage()
        {
            return Ask(ShowCalProfilesMessageEvent);
        }

        /// <summary>Tells that manual mode has completed.</summary>
        public void ShowManualModeCompletedMessage()
        {
            ShowManualModeCompletedMessageEvent?.Invoke();
        }

        /// <summary>Aborts the manual mode shown.</summary>
        public void ManualModeAbort()
        {
            ManualModeAbortEvent?.Invoke();
        }

        /// <summary>Continues the manual mode shown.</summary>
        public void ManualModeCont()
        {
            ManualModeContEvent?.Invoke();
        }

        private static NFDialogResult Ask(Func<NFDialogResult> message)
        {
            return message != null ? message() : NFDialogResult.None;
        }
    }
}
