using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes
{
    public class ProgressTests
    {
        /// <summary>
        /// StartProcess waits for Shown before working, so the work's reports reach a dialog
        /// already on screen.
        /// </summary>
        private sealed class Controller : IProgressBarController
        {
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();

            /// <summary>Set by the test once the dialog is on screen; Mono's InvokeRequired is unreliable before.</summary>
            public readonly ManualResetEventSlim Shown = new ManualResetEventSlim();

            public Action<Controller> Work { get; set; } = c => { };

            public bool IsCancelSupported { get; set; }

            public bool CancelCalled { get; private set; }

            /// <summary>
            /// This lets a test check that the dialog unsubscribed once it closed.
            /// </summary>
            public bool HasListeners => PercentComplete != null;

            public event PercentCompletedEventHandler PercentComplete;

            public void Report(decimal completed, string taskName)
            {
                PercentComplete?.Invoke(this, new PercentCompletedEventHandlerArgs { Completed = completed, TaskName = taskName });
            }

            public void StartProcess()
            {
                // After 5 s the work runs anyway.
                Shown.Wait(5000);
                Work(this);
            }

            public Controller WhenShown(Action<PopoutProgressBar> act = null)
            {
                DialogDriver.WhenShown<PopoutProgressBar>(form =>
                {
                    Shown.Set();
                    act?.Invoke(form);
                });
                return this;
            }

            public void CancelProcess()
            {
                CancelCalled = true;
                // Cancelling releases work waiting on Release, so the process ends.
                Release.Set();
            }
        }

        [Fact]
        public void Show_ShowsProgressAndCompletes()
        {
            // The work reports 50% and then blocks until the test has seen it.
            var controller = new Controller { Work = c => { c.Report(50, "Half way"); c.Release.Wait(5000); } };
            DialogDriver.Poll(() =>
            {
                var form = DialogDriver.Shown<PopoutProgressBar>();
                if (form == null)
                {
                    return false;
                }
                // Shown is set as soon as the form appears, otherwise StartProcess waits out its 5
                // s.
                controller.Shown.Set();
                // Polling continues until the bar shows 50.
                if (DialogDriver.All<ProgressBar>(form).Single().Value != 50)
                {
                    return false;
                }
                if (DialogDriver.All<Label>(form).Any(l => l.Text == "Half way"))
                {
                    // If the label is missing, the work times out instead and the assert on
                    // Release.IsSet fails.
                    controller.Release.Set();
                }
                return true;
            });

            var result = PopoutProgressBar.Show(controller, "Posting", null);

            Assert.Equal(PopoutProgressBarResult.Completed, result);
            Assert.True(controller.Release.IsSet);
            Assert.False(controller.HasListeners);
        }

        [Fact]
        public void Show_CancelButtonCancelsTheProcess()
        {
            var controller = new Controller { IsCancelSupported = true, Work = c => c.Release.Wait(5000) }
                .WhenShown(form => ((Button)form.Controls.Find("btnCentre", true).Single()).PerformClick());

            var result = PopoutProgressBar.Show(controller, "Posting", null);

            Assert.Equal(PopoutProgressBarResult.Cancelled, result);
            Assert.True(controller.CancelCalled);
        }

        [Fact]
        public void Show_RethrowsTheProcessError()
        {
            var error = new InvalidOperationException("posting failed");
            // The exception thrown on the process side must reach the caller as the same instance.
            var controller = new Controller { Work = c => throw error }.WhenShown();

            var thrown = Assert.Throws<InvalidOperationException>(() => PopoutProgressBar.Show(controller, "Posting", null));

            Assert.Same(error, thrown);
        }

        [Fact]
        public void Show_WithAShortPresumedDurationStillCompletes()
        {
            var controller = new Controller().WhenShown();

            var result = PopoutProgressBar.Show(controller, "Posting", null, TimeSpan.FromMilliseconds(20));

            Assert.Equal(PopoutProgressBarResult.Completed, result);
        }

        [Fact]
        public void ReverseTransactionProgress_ShowsAndHidesTheWaitWindow()
        {
            ReverseTransactionProgress.ShowReverseTransactionPleaseWait();
            // The form is captured before hiding so its state can be checked afterwards.
            var form = DialogDriver.Shown<ReverseTransactionProgress>();

            ReverseTransactionProgress.HideReverseTransactionPleaseWait();

            Assert.NotNull(form);
            Assert.False(form.Visible);
        }
    }
}
