using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes
{
    using Exception = System.Exception;

    public class MessageBoxAlertTests
    {
        private static string TextOf(Form form, string name) => form.Controls.Find(name, true).Single().Text;

        private static void ClickLink(Form form)
        {
            var link = (LinkLabel)form.Controls.Find("linkLabel", true).Single();
            // OnLinkClicked is protected, so reflection raises LinkClicked as a user click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        [Fact]
        public void Show_ReturnsTheResultOfTheClickedButtonAndACloseGivesTheCancelButtons()
        {
            string message = null;
            // The handler is registered before Show because Show blocks in the modal loop.
            DialogDriver.WhenShown<MessageBoxAlert>(form =>
            {
                message = TextOf(form, "lblMessage");
                DialogDriver.Click(form, "Yes");
            });

            var result = MessageBoxAlert.Show(MessageBoxAlertType.Question, "Delete the card?", MessageBoxAlertButtons.YesNo);

            Assert.Equal(DialogResult.Yes, result);
            Assert.Equal("Delete the card?", message);

            DialogDriver.WhenShown<MessageBoxAlert>(form => form.Close());
            // Closing without a button must give the result of the cancelling button, which is No
            // for YesNo.
            Assert.Equal(DialogResult.No, MessageBoxAlert.Show(MessageBoxAlertType.Question, "Delete the card?", MessageBoxAlertButtons.YesNo));
        }

        [Fact]
        public void Show_TurnsLinkTagsIntoALinkThatRunsItsAction()
        {
            var ran = false;
            string shown = null;
            DialogDriver.WhenShown<MessageBoxAlert>(form =>
            {
                shown = TextOf(form, "linkLabel");
                ClickLink(form);
                DialogDriver.Click(form, "Close");
            });

            // The LINK tags are removed from the text, and the link runs an action from the list.
            var result = MessageBoxAlert.Show(MessageBoxAlertType.Warning, "Check your <LINK>proxy settings</LINK> and retry.", "No connection",
                MessageBoxAlertButtons.OK, null, "&Close", null, null, new List<Action> { () => ran = true });

            Assert.True(ran);
            Assert.Equal("Check your proxy settings and retry.", shown);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void ShowLog_ViewLogOpensTheLog()
        {
            // Mono's shell execute runs an executable file itself: this log records being opened.
            var folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var log = System.IO.Path.Combine(folder, "import.log");
            var opened = System.IO.Path.Combine(folder, "opened");
            // The "log" is a shell script that creates the opened file when it is run.
            System.IO.File.WriteAllText(log, "#!/bin/sh\n: > \"" + opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + log).WaitForExit();
            var buttons = new List<string>();
            DialogDriver.WhenShown<MessageBoxAlert>(form =>
            {
                buttons.AddRange(DialogDriver.All<Button>(form).Where(b => b.Visible).OrderBy(b => b.Left).Select(b => b.Text));
                DialogDriver.Click(form, "View Log");
            });

            var result = MessageBoxAlert.ShowLog(MessageBoxAlertType.Information, "Import finished with warnings.", log);

            // This waits at most 5 s for the log to be opened.
            for (var i = 0; i < 250 && !System.IO.File.Exists(opened); i++)
            {
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(System.IO.File.Exists(opened));
            // Buttons are ordered left to right, and their texts keep the & mnemonic.
            Assert.Equal(new[] { "&View Log", "&OK" }, buttons);
            // View Log must still give Cancel.
            Assert.Equal(DialogResult.Cancel, result);
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void ShowErrorMessage_ShowsTheInnermostMessageUnderAnErrorCaption()
        {
            string caption = null, message = null;
            DialogDriver.WhenShown<MessageBoxAlert>(form =>
            {
                caption = TextOf(form, "lblTitleCaption");
                message = TextOf(form, "lblMessage");
                DialogDriver.Click(form, "OK");
            });

            // The inner exception's message is shown, not the outer one.
            MessageBoxAlert.ShowErrorMessage(new Exception("Save failed", new InvalidOperationException("Disk full")), true);

            Assert.Equal("Error", caption);
            Assert.Equal("Disk full", message);
        }

        [Fact]
        public void AsService_ShowReturnsTheResultOfTheClickedButton()
        {
            IMessageBoxAlert alert = new MessageBoxAlert();
            DialogDriver.WhenShown<MessageBoxAlert>(form => DialogDriver.Click(form, "OK"));

            var result = alert.Show(MessageBoxAlertType.Warning, "Close without saving?", "Unsaved changes", MessageBoxAlertButtons.OKCancel);

            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void ShowWithLinkLabel_RunsTheLinkActionAndKeepsRetryCancelButtons()
        {
            var ran = false;
            DialogDriver.WhenShown<MessageBoxAlert>(form =>
            {
                ClickLink(form);
                DialogDriver.Click(form, "Retry");
            });

            var result = MessageBoxAlert.Show(MessageBoxAlertType.Error, "The upload failed.", "Upload", MessageBoxAlertButtons.RetryCancel,
                "&Retry", null, "&Cancel", "Learn more", 12, 60, () => ran = true);

            Assert.True(ran);
            Assert.Equal(DialogResult.Retry, result);
        }
    }
}
