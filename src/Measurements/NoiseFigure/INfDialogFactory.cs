/*
 * Supplies progress bars, typed only as object, and a manual-mode message box.
 */
namespace Agilent.SA.Measurements.NoiseFigure
{
    public interface INfDialogFactory
    {
        object[] GetProgressBars();

        INFManualModeMsgBox GetManualModeMsgBox();
    }
 }
