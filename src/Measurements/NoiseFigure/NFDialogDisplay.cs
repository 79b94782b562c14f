//
// Description: This class is the view in the MVC pattern that handles all
// the dialog messages and progress bars for the Noise figure display.
//
using System;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Utils;


namespace Agilent.SA.Measurements.NoiseFigure
{
    /// <summary>
    /// Relays the events of one INFDialogHelper to a message-box adapter and a progress-bar
    /// adapter. It keeps the three progress bars and the current manual-mode message box that those
    /// adapter calls need.
    /// </summary>
    public class NFDialogDisplay
    {
        /// <summary>
        /// Assigned only in OnShowManualModeMessageEvent, so it stays null until the first
        /// manual-mode message is shown. The continue and abort handlers pass whatever box was
        /// shown last.
        /// </summary>
        private INFManualModeMsgBox m_ManualModeMsgBox;
        /// <summary>
        /// The three progress bars come from slots 0, 1 and 2 of the factory's array, in that
        /// order: manual mode, user calibration, optimize preselector.
        /// </summary>
        private IProgressBar m_ManualModeProgressDialog;
        private IProgressBar m_UserCalProgressDialog;
        private IProgressBar m_OptPreselProgressDialog;

        private INFDialogHelper m_DialogHelper;

        private INFMsgBoxAdapter m_MsgBoxAdapter;
        private INFProgressBarAdapter m_ProgressBarAdapter;
        private INfDialogFactory m_DialogFactory;

        /// <summary>
        /// The progress bars are built here, but no helper event reaches this object until
        /// ConnectEvents is called.
        /// </summary>
        public NFDialogDisplay(INFDialogHelper dialogHelper, INfDialogFactory factory, INFMsgBoxAdapter msgBoxAdapter, INFProgressBarAdapter prgBarAdapter)
        {
            m_DialogHelper = dialogHelper;

            m_MsgBoxAdapter = msgBoxAdapter;
            m_ProgressBarAdapter = prgBarAdapter;
            m_DialogFactory = factory;

            CreateProgressBars(factory);
        }

        private void CreateProgressBars(INfDialogFactory factory)
        {
            // The array must hold at least three entries, each an IProgressBar. Fewer entries
            // throw IndexOutOfRangeException, and an entry of another type throws
            // InvalidCastException.
            object[] ProgressBars = factory.GetProgressBars();

            m_ManualModeProgressDialog = (IProgressBar)ProgressBars[0];
            // Each bar is reset as soon as it is taken, so all three start from their initial
            // state.
            m_ManualModeProgressDialog.ResetProgressBar();

            m_UserCalProgressDialog = (IProgressBar)ProgressBars[1];
            m_UserCalProgressDialog.ResetProgressBar();

            m_OptPreselProgressDialog = (IProgressBar)ProgressBars[2];
            m_OptPreselProgressDialog.ResetProgressBar();
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice runs every handler twice per
        /// event. Pair each call with DisconnectEvents.
        /// </summary>
        public void ConnectEvents()
        {
            m_DialogHelper.SetProgressBarEvent += OnSetProgressBarEvent;
            m_DialogHelper.UpdateProgressBarTextEvent += OnUpdateProgressBarTextEvent;
            m_DialogHelper.UpdateProgressBarMaxEvent += OnUpdateProgressBarMaxEvent;
            m_DialogHelper.ShowProgressBarEvent += OnShowProgressBarEvent;
            m_DialogHelper.HideProgressBarEvent += OnHideProgressBarEvent;
            m_DialogHelper.StepProgressBarEvent += OnStepProgressBarEvent;

            m_DialogHelper.ShowCalMessageEvent += OnShowCalMessageEvent;
            m_DialogHelper.ShowPreselMessageEvent += OnShowPreselMessageEvent;
            m_DialogHelper.ShowManualModeMessageEvent += OnShowManualModeMessageEvent;
            m_DialogHelper.ShowDelUserCalMsgEvent += OnShowDelUserCalMsgEvent;
            m_DialogHelper.ShowManualModeCompletedMessageEvent += OnShowManualModeCompletedMessageEvent;

            m_DialogHelper.ManualModeAbortEvent += OnManualModeAbortEvent;
            m_DialogHelper.ManualModeContEvent += OnManualModeContEvent;

            m_DialogHelper.ShowCalProfilesMessageEvent += OnShowCalProfilesMessageEvent;
        }

        /// <summary>
        /// Must remove exactly the handlers that ConnectEvents adds. A handler added there but left
        /// out here keeps this object attached to the helper.
        /// </summary>
        public void DisconnectEvents()
        {
            m_DialogHelper.SetProgressBarEvent -= OnSetProgressBarEvent;
            m_DialogHelper.UpdateProgressBarTextEvent -= OnUpdateProgressBarTextEvent;
            m_DialogHelper.UpdateProgressBarMaxEvent -= OnUpdateProgressBarMaxEvent;
            m_DialogHelper.ShowProgressBarEvent -= OnShowProgressBarEvent;
            m_DialogHelper.HideProgressBarEvent -= OnHideProgressBarEvent;
            m_DialogHelper.StepProgressBarEvent -= OnStepProgressBarEvent;

            m_DialogHelper.ShowCalMessageEvent -= OnShowCalMessageEvent;
            m_DialogHelper.ShowPreselMessageEvent -= OnShowPreselMessageEvent;
            m_DialogHelper.ShowManualModeMessageEvent -= OnShowManualModeMessageEvent;
            m_DialogHelper.ShowDelUserCalMsgEvent -= OnShowDelUserCalMsgEvent;
            m_DialogHelper.ShowManualModeCompletedMessageEvent -= OnShowManualModeCompletedMessageEvent;

            m_DialogHelper.ManualModeAbortEvent -= OnManualModeAbortEvent;
            m_DialogHelper.ManualModeContEvent -= OnManualModeContEvent;

            m_DialogHelper.ShowCalProfilesMessageEvent -= OnShowCalProfilesMessageEvent;
        }
        #region Dialog Boxes definitions

        /// <summary>
        /// Passes the box stored by the last manual-mode show, so the adapter acts on the box
        /// currently on screen.
        /// </summary>
        private void OnManualModeContEvent()
        {
            //Only called if the user manual mode message box is up
            m_MsgBoxAdapter.ManualModeCont(m_ManualModeMsgBox);
        }

        private void OnManualModeAbortEvent()
        {
            //Only called if the user manual mode message box is up
            m_MsgBoxAdapter.ManualModeAbort(m_ManualModeMsgBox);
        }

        /// <summary>
        /// The adapter's NFDialogResult is handed back as the event's return value, so the code
        /// raising the event receives the user's choice.
        /// </summary>
        private NFDialogResult OnShowDelUserCalMsgEvent()
        {
            return m_MsgBoxAdapter.ShowDelUserCalMessage();
        }

        private void OnShowManualModeCompletedMessageEvent()
        {
            m_MsgBoxAdapter.ShowManualCompletedMessage();
        }

        /// <summary>
        /// A new box is fetched from the factory on every show. It is kept in the field before
        /// showing so later continue or abort events target it.
        /// </summary>
        private NFDialogResult OnShowManualModeMessageEvent()
        {
            m_ManualModeMsgBox = m_DialogFactory.GetManualModeMsgBox();
            return m_MsgBoxAdapter.ShowManualModeMessage(m_ManualModeMsgBox);
        }

        private NFDialogResult OnShowPreselMessageEvent()
        {
            return m_MsgBoxAdapter.ShowPreselMessage();
        }


        private NFDialogResult OnShowCalMessageEvent()
        {
            return m_MsgBoxAdapter.ShowCalMessage();
        }

        /// <summary>
        /// Shows the same message as OnShowCalMessageEvent, through ShowCalMessage.
        /// </summary>
        private NFDialogResult OnShowCalProfilesMessageEvent()
        {
            return m_MsgBoxAdapter.ShowCalMessage();
        }

        #endregion



        #region Progress Bar definitions

        /// <summary>
        /// A null argument selects the adapter's parameterless hide. Any other argument must be a
        /// boxed NFProgressBarType, or the cast throws. Values not listed, like UserCalibration,
        /// hide the user-calibration bar.
        /// </summary>
        private void OnHideProgressBarEvent(object progressBarType)
        {
            if (progressBarType == null)
                m_ProgressBarAdapter.HideProgressBar();
            else
            {
                switch ((NoiseFigureEnums.NFProgressBarType)progressBarType)
                {
                    case NoiseFigureEnums.NFProgressBarType.OptimizePreSelector:
                        m_ProgressBarAdapter.HideProgressBar(m_OptPreselProgressDialog);
                        break;
                    case NoiseFigureEnums.NFProgressBarType.ManualCalibration:
                        m_ProgressBarAdapter.HideProgressBar(m_ManualModeProgressDialog);
                        break;
                    case NoiseFigureEnums.NFProgressBarType.UserCalibration:
                    default:
                        m_ProgressBarAdapter.HideProgressBar(m_UserCalProgressDialog);
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping as OnHideProgressBarEvent. UserCalibration and any unlisted value select
        /// the user-calibration bar.
        /// </summary>
        private void OnSetProgressBarEvent(NoiseFigureEnums.NFProgressBarType type)
        {
            switch (type)
            {
                case NoiseFigureEnums.NFProgressBarType.OptimizePreSelector:
                    m_ProgressBarAdapter.SetProgressBar(m_OptPreselProgressDialog);
                    break;
                case NoiseFigureEnums.NFProgressBarType.ManualCalibration:
                    m_ProgressBarAdapter.SetProgressBar(m_ManualModeProgressDialog);
                    break;
                case NoiseFigureEnums.NFProgressBarType.UserCalibration:
                default:
                    m_ProgressBarAdapter.SetProgressBar(m_UserCalProgressDialog);
                    break;
            }
        }

        private void OnStepProgressBarEvent()
        {
            //Always defaults to main
            m_ProgressBarAdapter.StepProgressBar();
        }

        private void OnShowProgressBarEvent()
        {
            //Always defaults to main
            m_ProgressBarAdapter.ShowProgressBar();
        }

        /// <summary>
        /// Like step and show, this calls the adapter without naming a bar.
        /// </summary>
        private void OnUpdateProgressBarTextEvent()
        {
            m_ProgressBarAdapter.UpdateProgressBarText();
        }

        /// <summary>
        /// The maximum is passed through unchanged. No range check is made here.
        /// </summary>
        private void OnUpdateProgressBarMaxEvent(int max)
        {
            m_ProgressBarAdapter.UpdateProgressBarMax(max);
        }

        #endregion
    }
}
