namespace Agilent.SA.Utils
{
    using System;
    using Agilent.SA.Measurements.NoiseFigure;

    /// <summary>
    /// The noise-figure measurement's requests for message boxes and progress bars; each Show
    /// message event returns the user's answer.
    /// </summary>
    public interface INFDialogHelper
    {
        /// <summary>Chooses the progress bar the later progress events act on.</summary>
        event Action<NoiseFigureEnums.NFProgressBarType> SetProgressBarEvent;

        /// <summary>Relabels the chosen progress bar.</summary>
        event Action UpdateProgressBarTextEvent;

        /// <summary>Sets the number of steps of the chosen progress bar.</summary>
        event Action<int> UpdateProgressBarMaxEvent;

        /// <summary>Shows the chosen progress bar.</summary>
        event Action ShowProgressBarEvent;

        /// <summary>Hides the bar of an NFProgressBarType, or the chosen bar for null.</summary>
        event Action<object> HideProgressBarEvent;

        /// <summary>Advances the chosen progress bar by one step.</summary>
        event Action StepProgressBarEvent;

        /// <summary>Asks before a calibration.</summary>
        event Func<NFDialogResult> ShowCalMessageEvent;

        /// <summary>Asks before optimizing the preselector.</summary>
        event Func<NFDialogResult> ShowPreselMessageEvent;

        /// <summary>Asks the user to set up the next manual-mode step.</summary>
        event Func<NFDialogResult> ShowManualModeMessageEvent;

        /// <summary>Asks before deleting the user calibration.</summary>
        event Func<NFDialogResult> ShowDelUserCalMsgEvent;

        /// <summary>Asks before a calibration from the calibration profiles.</summary>
        event Func<NFDialogResult> ShowCalProfilesMessageEvent;

        /// <summary>Tells that manual mode has completed.</summary>
        event Action ShowManualModeCompletedMessageEvent;

        /// <summary>Aborts the manual mode shown.</summary>
        event Action ManualModeAbortEvent;

        /// <summary>Continues the manual mode shown.</summary>
        event Action ManualModeContEvent;
    }
}
