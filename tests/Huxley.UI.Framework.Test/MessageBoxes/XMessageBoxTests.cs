/*
 * Tests of the message box that drive its form through DialogDriver. For the blocking ShowDialog
 * calls, the steps to run on the form are registered with WhenShown before the call is made. For
 * the non-blocking Show, the form is fetched with Shown after the call. Each test presses a button
 * by its caption, then checks the DialogResult returned, the action that ran, or the text the form
 * displayed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes
{
    public class XMessageBoxTests
    {
        [Fact]
        public void ShowDialog_ReturnsTheResultOfTheClickedButton()
        {
            string shownTitle = null;
            // This is registered before ShowDialog, which only returns once the form is closed.
            // Here the callback reads the title and then clicks "No", and that click is what ends
            // the call. Without it, ShowDialog would not return.
            DialogDriver.WhenShown<XMessageBox>(form =>
            {
                shownTitle = form.Controls.Find("lblTitle", true).Single().Text;
                DialogDriver.Click(form, "No");
            });

            // The result is the DialogResult of the clicked button, so clicking "No" on a YesNo
            // box gives DialogResult.No.
            var result = XMessageBox.ShowDialog("Save changes?", "The invoice has changed.", MessageButtons.YesNo);

            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Save changes?", shownTitle);
        }

        [Fact]
        public void Show_RunsTheModelessButtonsActionAndCloses()
        {
            var ran = false;
            var buttons = new List<ModelessDialogButton> { new ModelessDialogButton { Text = "Open", Action = () => ran = true } };

            // Show does not wait for a click, so the form is looked up only after Show returns.
            // Pressing "Open" must run the button's Action and also dispose the form.
            XMessageBox.Show("Update", new List<BodyItem> { new BodyItem { Paragraph = "A new version is ready." } }, buttons);
            var form = DialogDriver.Shown<XMessageBox>();
            DialogDriver.Click(form, "Open");

            Assert.True(ran);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void BodyLink_RunsItsActionAndShowsPlainText()
        {
            var ran = false;
            var body = new BodyItem { Paragraph = "Read the terms first." };
            // "terms" is a substring of the paragraph, so the link marks that part of the text
            // rather than adding more text.
            body.Links.Add(new LinkItem { LinkText = "terms", LinkAction = () => ran = true });
            string shownText = null;
            DialogDriver.WhenShown<XMessageBox>(form =>
            {
                var label = DialogDriver.All<LabelControl>(form).Single();
                shownText = label.Text;
                // OnLinkClicked is protected, so reflection raises the click for the label's first
                // link, the "terms" one, just as a user's click would.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
                DialogDriver.Click(form, "OK");
            });

            // ShowDialogCore takes the ModalDialogButton list directly, and it returns the
            // DialogResult set on whichever button was clicked.
            var result = XMessageBox.GetMessageBox().ShowDialogCore("Terms", new List<BodyItem> { body },
                new List<ModalDialogButton> { new ModalDialogButton { Text = "OK", DialogResult = DialogResult.OK } });

            Assert.True(ran);
            Assert.Equal("Read the terms first.", shownText);
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
