/*
 * Shows noise figure dialogs and returns an NFDialogResult for calibration, user-calibration
 * deletion, preselector, manual-mode and manual-completed messages. Manual-mode continue, abort
 * and prompt calls take the manual-mode message box to act on.
 */
namespace Agilent.SA.Measurements.NoiseFigure
{
    /// <summary>
    /// Noise Figure message box Interface
    /// </summary>
    public interface INFMsgBoxAdapter
    {
        void ManualModeCont(INFManualModeMsgBox manualModeMsgBox);

        void ManualModeAbort(INFManualModeMsgBox manualModeMsgBox);

        NFDialogResult ShowCalMessage();

        NFDialogResult ShowDelUserCalMessage();

        NFDialogResult ShowPreselMessage();

        NFDialogResult ShowManualModeMessage(INFManualModeMsgBox manualModeMsgBox);

        NFDialogResult ShowManualCompletedMessage();
    }
}
