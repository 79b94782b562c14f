/*
 * Checks that NFDialogDisplay passes a noise-figure dialog helper's progress-bar and message calls
 * on to the caller's screen adapters. One Screen fake serves as the dialog factory, the
 * message-box adapter and the progress-bar adapter. It appends a text line for each call to a
 * single shared Calls list, so the tests can compare the exact order in which calls arrive. The
 * first test drives the helper's progress-bar and message methods and then checks that
 * disconnecting stops the forwarding. The second test shows that a helper of the caller's own is
 * enough to drive the display.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.Measurements.NoiseFigure;
using Agilent.SA.Utils;
using Xunit;
using BarType = Agilent.SA.Measurements.NoiseFigure.NoiseFigureEnums.NFProgressBarType;

namespace GPSA.Tests
{
    public class NoiseFigureTests
    {
        /// <summary>
        /// Progress-bar fake that shares the Screen's call list and logs only resets, by name; the
        /// display's set and hide calls log the name again through the Screen, which casts the bar
        /// back to Bar.
        /// </summary>
        private class Bar : IProgressBar
        {
            private readonly List<string> m_calls;

            public Bar(string name, List<string> calls)
            {
                Name = name;
                m_calls = calls;
            }

            public string Name { get; }
            public void ResetProgressBar() { m_calls.Add("reset " + Name); }
            public void SetProgressMax(int max) { }
            public void AdvanceProgressBar() { }
            public void UpdateText() { }
        }

        private class ManualBox : INFManualModeMsgBox
        {
            public NFDialogResult ShowMsg(string message, bool isManualCal) { return NFDialogResult.OK; }
            public void ContinueManualMode() { }
            public void AbortManualMode() { }
        }

        /// <summary>The caller's message boxes, progress bars and factory, recording each call.</summary>
        private class Screen : INfDialogFactory, INFMsgBoxAdapter, INFProgressBarAdapter
        {
            /// <summary>
            /// One log for all three adapters and every Bar, so resets, bar changes and message
            /// boxes appear interleaved in the order they happened.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Each manual-mode box handed out, in order; a box's index in this list is the number
            /// in its log lines, so the first box logs as 0.
            /// </summary>
            public readonly List<ManualBox> Boxes = new List<ManualBox>();

            public object[] GetProgressBars()
            {
                // Order matters: the test expects the resets logged as manual, user cal, presel,
                // and expects UserCalibration and OptimizePreSelector to select the second and
                // third bars.
                return new object[] { new Bar("manual", Calls), new Bar("user cal", Calls), new Bar("presel", Calls) };
            }

            public INFManualModeMsgBox GetManualModeMsgBox()
            {
                // A new box on each call, so two manual-mode rounds give boxes 0 and 1.
                Boxes.Add(new ManualBox());
                return Boxes[Boxes.Count - 1];
            }

            public void ManualModeCont(INFManualModeMsgBox box) { Calls.Add("continue box " + Boxes.IndexOf((ManualBox)box)); }
            public void ManualModeAbort(INFManualModeMsgBox box) { Calls.Add("abort box " + Boxes.IndexOf((ManualBox)box)); }
            public NFDialogResult ShowCalMessage() { Calls.Add("cal message"); return NFDialogResult.OK; }
            /// <summary>
            /// Returns Cancel where the other messages return OK, so the test can see that the
            /// helper hands back the screen's own answer.
            /// </summary>
            public NFDialogResult ShowDelUserCalMessage() { Calls.Add("delete user cal message"); return NFDialogResult.Cancel; }
            public NFDialogResult ShowPreselMessage() { Calls.Add("presel message"); return NFDialogResult.OK; }
            public NFDialogResult ShowManualModeMessage(INFManualModeMsgBox box) { Calls.Add("manual message box " + Boxes.IndexOf((ManualBox)box)); return NFDialogResult.OK; }
            public NFDialogResult ShowManualCompletedMessage() { Calls.Add("manual completed message"); return NFDialogResult.OK; }

            public void SetProgressBar(IProgressBar bar) { Calls.Add("set " + ((Bar)bar).Name); }
            public void UpdateProgressBarMax(int max) { Calls.Add("max " + max); }
            public void ShowProgressBar() { Calls.Add("show"); }
            public void HideProgressBar() { Calls.Add("hide"); }
            public void StepProgressBar() { Calls.Add("step"); }
            public void HideProgressBar(IProgressBar bar) { Calls.Add("hide " + ((Bar)bar).Name); }
            public void UpdateProgressBarText() { Calls.Add("text"); }
        }

        [Fact]
        public void HelperEventsReachTheMessageBoxesAndProgressBars()
        {
            var helper = new NFDialogHelper();
            var screen = new Screen();
            var display = new NFDialogDisplay(helper, screen, screen, screen);
            // Hooks the display to the helper's events; without it the calls below would not reach
            // the screen, as the end of the test shows.
            display.ConnectEvents();

            helper.SetProgressBar(BarType.UserCalibration);
            helper.UpdateProgressBarMax(3);
            helper.ShowProgressBar();
            helper.StepProgressBar();
            helper.UpdateProgressBarText();
            helper.HideProgressBar(BarType.UserCalibration);
            helper.SetProgressBar(BarType.OptimizePreSelector);
            // A null bar is expected to log the plain "hide" of the overload that takes no bar.
            helper.HideProgressBar(null);
            Assert.Equal(NFDialogResult.OK, helper.ShowCalMessage());
            // The calibration-profiles message is expected to arrive as the screen's cal message,
            // which is why "cal message" appears twice in the log.
            Assert.Equal(NFDialogResult.OK, helper.ShowCalProfilesMessage());
            Assert.Equal(NFDialogResult.Cancel, helper.ShowDelUserCalMsg());
            Assert.Equal(NFDialogResult.OK, helper.ShowPreselMessage());
            // Each manual-mode message fetches a fresh box, and the continue or abort that follows
            // is logged against that box's index.
            helper.ShowManualModeMessage();
            helper.ManualModeCont();
            helper.ShowManualModeMessage();
            helper.ManualModeAbort();
            helper.ShowManualModeCompletedMessage();

            // The three resets come first, before any helper call reaches the screen; the list
            // holds 3 + 8 + 4 + 5 = 20 entries.
            Assert.Equal(new[]
            {
                "reset manual", "reset user cal", "reset presel",
                "set user cal", "max 3", "show", "step", "text", "hide user cal", "set presel", "hide",
                "cal message", "cal message", "delete user cal message", "presel message",
                "manual message box 0", "continue box 0", "manual message box 1", "abort box 1", "manual completed message",
            }, screen.Calls);

            // After disconnecting, a step adds nothing to the log and a message call returns None
            // instead of the screen's OK, so the count stays at 20.
            display.DisconnectEvents();
            helper.StepProgressBar();
            Assert.Equal(NFDialogResult.None, helper.ShowCalMessage());
            Assert.Equal(20, screen.Calls.Count);
        }

#pragma warning disable CS0067 // only the step event is raised
        /// <summary>A dialog helper of the caller's own, not the measurement's class.</summary>
        private class OwnHelper : INFDialogHelper
        {
            public event Action<BarType> SetProgressBarEvent;
            public event Action UpdateProgressBarTextEvent;
            public event Action<int> UpdateProgressBarMaxEvent;
            public event Action ShowProgressBarEvent;
            public event Action<object> HideProgressBarEvent;
            public event Action StepProgressBarEvent;
            public event Func<NFDialogResult> ShowCalMessageEvent;
            public event Func<NFDialogResult> ShowPreselMessageEvent;
            public event Func<NFDialogResult> ShowManualModeMessageEvent;
            public event Func<NFDialogResult> ShowDelUserCalMsgEvent;
            public event Func<NFDialogResult> ShowCalProfilesMessageEvent;
            public event Action ShowManualModeCompletedMessageEvent;
            public event Action ManualModeAbortEvent;
            public event Action ManualModeContEvent;

            /// <summary>
            /// Invoking the event directly throws NullReferenceException when no handler is
            /// attached, so Step may only be called after ConnectEvents.
            /// </summary>
            public void Step() { StepProgressBarEvent(); }
        }
#pragma warning restore CS0067

        [Fact]
        public void AnyDialogHelperCanDriveTheDisplay()
        {
            var helper = new OwnHelper();
            var screen = new Screen();
            // The display is not kept in a variable; connecting its events is all the test needs
            // before the step.
            new NFDialogDisplay(helper, screen, screen, screen).ConnectEvents();

            helper.Step();

            // Only the last entry is checked, because the bar resets are logged before the step.
            Assert.Equal("step", screen.Calls[screen.Calls.Count - 1]);
        }
    }
}
