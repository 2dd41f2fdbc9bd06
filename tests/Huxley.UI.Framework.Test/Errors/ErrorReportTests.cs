/*
 * Tests the general error report and the forms that present it. BuildException assembles a report
 * whose message holds a local file path and a network address. The tests check that the formatted
 * report masks both, that the verbose output carries region, masked user name and machine id, and
 * that operational logs are packed into chunks. The form tests open real dialogs, drive their
 * controls from the Shown event so that ShowDialog returns, and verify calls on mocked services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Moq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.General;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Errors
{
    public class ErrorReportTests
    {
        private static GeneralException BuildException(List<string> logs = null)
        {
            var builder = new GeneralExceptionBuilder(new PBKDF2Hash(), new MacAddress())
                .WithMessage(@"Could not open C:\Users\jordan\Documents\Books.myox from 'http://10.1.2.3:8080'");
            builder.WithCode("E42");
            builder.WithApplicationVersion("2026.11");
            builder.WithComplianceRegion(ComplianceRegion.NZ);
            builder.WithUserName("Jordan");
            builder.WithMachineId();
            builder.WithOperationalLogs(logs);
            return builder.Build();
        }

        [Fact]
        public void Build_ReportsMaskPersonalData()
        {
            var exception = BuildException();

            // The user's folder name must not appear. The file name is replaced by a mask with the
            // extension kept, and each digit group of the address and the port is replaced by X.
            var report = exception.FormatErrorMessage();
            Assert.Contains("Incident Id: " + exception.IncidentId, report);
            Assert.Contains("E42", report);
            Assert.Contains("MaskedFilePath.myox", report);
            Assert.Contains("XXX.XXX.XXX.XXX:XXXX", report);
            Assert.DoesNotContain("jordan", report);

            var verbose = exception.VerboseErrorMessage();
            Assert.Contains("ComplianceRegion: NZ", verbose);
            // The user name is expected to keep only its first and last letters, with two dots
            // between them.
            Assert.Contains("UserName: J..n", verbose);
            Assert.False(string.IsNullOrEmpty(exception.MachineId));
        }

        [Fact]
        public void VerboseErrorMessageWithOperationalLogsInChunks_PacksNewestLogsFirst()
        {
            var exception = BuildException(new List<string> { "first;", "second;", "third;" });

            // With chunks of 1000 characters, the header fills the first chunk and the three short
            // logs fit in one partition, written newest first.
            var chunks = exception.VerboseErrorMessageWithOperationalLogsInChunks(1000);

            Assert.Contains("MachineId: " + exception.MachineId, chunks[0]);
            Assert.Equal(2, chunks.Count);
            Assert.Contains("Operational log Partition 1/1", chunks[1]);
            Assert.EndsWith("third;second;first;", chunks[1]);
        }

        [Fact]
        public void GeneralErrorForm_DrivesTheControllersActions()
        {
            var textFileManager = new Mock<ITextFileManager>();
            var emailComponent = new Mock<IEmailComponent>();
            var browser = new Mock<IBrowserUtility>();
            var controller = new GeneralErrorHandlerController(textFileManager.Object, emailComponent.Object, new HelpSearchNavigator(browser.Object));
            var exception = BuildException();
            controller.SetGeneralException(exception);

            using (var form = new GeneralErrorForm())
            {
                form.SetController(controller);
                // The clicks run from Shown because ShowDialog blocks until the form closes; the
                // final Close click lets the test continue.
                form.Shown += (s, e) =>
                {
                    Click(form, "lnkViewErrorDetails");
                    Click(form, "lnkHelp");
                    ((Button)form.Controls["btnClose"]).PerformClick();
                };
                form.ShowDialog();
            }

            // Viewing details opens the report as a text file, and Help searches on the error
            // code.
            textFileManager.Verify(t => t.CreateAndOpen(exception));
            browser.Verify(b => b.LaunchWebBrowser("http://help-au.example/business/support/support-search?q=E42"));
            // Closing a dialog whose send option was not hidden emails the report with its code
            // and incident id.
            emailComponent.Verify(e => e.SendEmail(It.Is<ErrorEmail>(m => m.Code == "E42" && m.Body.Contains("Incident Id"))));
        }

        [Fact]
        public void SharedController_SendsOnlyFromTheDialogWhoseSendBoxIsTicked()
        {
            var emailComponent = new Mock<IEmailComponent>();
            var controller = new GeneralErrorHandlerController(Mock.Of<ITextFileManager>(), emailComponent.Object, Mock.Of<IHelpSearchNavigator>());
            controller.SetGeneralException(BuildException());

            // One controller serves two dialogs; only the dialog that does not hide its send box
            // sends, so SendEmail is expected exactly once.
            foreach (var hideSendEmail in new[] { true, false })
            {
                using (var form = new GeneralErrorForm())
                {
                    form.SetController(controller);
                    if (hideSendEmail)
                    {
                        form.HideSendEmail();
                    }
                    form.Shown += (s, e) => ((Button)form.Controls["btnClose"]).PerformClick();
                    form.ShowDialog();
                }
            }

            emailComponent.Verify(e => e.SendEmail(It.IsAny<ErrorEmail>()), Times.Once);
        }

        [Fact]
        public void GeneralErrorForm_ShownInAUsingBlock_IsDisposedAfterIt()
        {
            var form = new GeneralErrorForm();
            // A form shown with ShowDialog is not disposed by Close alone, so disposal here comes
            // from the using block.
            using (form)
            {
                form.Shown += (s, e) => form.Close();
                form.ShowDialog();
            }

            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AdvancedEmailForm_NeedsARecipientAndReportsAMailClientFailure()
        {
            using (var form = new AdvancedEmailForm())
            {
                var closedByMessageBox = false;
                form.Shown += (s, e) =>
                {
                    var send = (Button)form.Controls["btnSend"];
                    send.PerformClick();
                    // A send with no recipient leaves the form open.
                    Assert.True(form.Visible);

                    form.Controls["recipientTo"].Text = "support@example.com";
                    // No mail client here: the failure is shown in a message box, which the test closes.
                    var openBefore = Application.OpenForms.Cast<Form>().ToList();
                    // A WinForms timer ticks on the UI thread even while the message box's modal
                    // loop runs, so it can find and close the box that the second click opens.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (t, a) =>
                    {
                        // The message box is the first open form that was not open before the
                        // click.
                        var messageBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !openBefore.Contains(f));
                        if (messageBox != null)
                        {
                            timer.Stop();
                            closedByMessageBox = true;
                            messageBox.Close();
                        }
                    };
                    timer.Start();
                    send.PerformClick();
                };
                form.ShowDialog();

                Assert.True(closedByMessageBox);
                // After the mail client failure, the form reports Cancel.
                Assert.Equal(ErrorEmailSendingResult.Cancel, form.ErrorEmailSendingResult);
            }
        }

        [Fact]
        public void HuxleyUIValidationException_FindsCodesAndLocalisesItsResults()
        {
            var result = new Mock<VALNEVIK.Huxley.UI.API.Base.IUIValidationResult>();
            result.Setup(r => r.SecondaryCode).Returns(VALNEVIK.Huxley.API.ValidationCodes.Success);
            result.Setup(r => r.Parameters).Returns(new object[0]);
            var exception = new HuxleyUIValidationException(new[] { result.Object });

            Assert.True(exception.ContainsValidationCode(VALNEVIK.Huxley.API.ValidationCodes.Success));
            // The call on a null reference is expected to return false rather than throw.
            Assert.False(((HuxleyUIValidationException)null).ContainsValidationCode(VALNEVIK.Huxley.API.ValidationCodes.Success));
            // With no parameters, the Success code is expected to localise to this fixed text.
            Assert.Equal("No problems were found.", exception.GetLocalisedValidationResultText(null, false, string.Empty));
        }

        private static void Click(Form form, string linkName)
        {
            var link = (LinkLabel)form.Controls[linkName];
            // OnLinkClicked is not public, so it is invoked by reflection to raise LinkClicked as
            // a click on the first link would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }
    }
}
