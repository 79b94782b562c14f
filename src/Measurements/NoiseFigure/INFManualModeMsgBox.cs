/*
 * Shows a manual-mode message, then continues or aborts manual mode.
 */
namespace Agilent.SA.Measurements.NoiseFigure
{
    public interface INFManualModeMsgBox
    {

        NFDialogResult ShowMsg(string message, bool isManualCal);

        void ContinueManualMode();

        void AbortManualMode();
    }
}
