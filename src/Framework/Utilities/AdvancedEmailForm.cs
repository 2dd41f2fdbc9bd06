/*
 * Lets the user send an error report: Send builds an ErrorEmail from the recipient box, the body
 * text and the version check box, passes it to FormDisplayErrorHandler, and stores the outcome in
 * ErrorEmailSendingResult. The form stays open when the recipient is empty or sending returns
 * false, and closes with Cancel when sending throws.
 */
using System;
using System.Drawing;
using System.Text;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using EventArgs = System.EventArgs;
    using Exception = System.Exception;
    public partial class AdvancedEmailForm : XtraForm
    {
        public AdvancedEmailForm()
        {
            InitializeComponent();
            skinStyleManager1.Initialise(this);
            skinStyleManager1.EnableStyling(this);
        }

        public ErrorEmailSendingResult ErrorEmailSendingResult { get; set; }

        private void AdvancedEmailForm_Load(object sender, EventArgs e)
        {
            var applicationResource = new ApplicationResource();
            // When the image is not found, the form keeps its default icon.
            if (applicationResource.TryGetImage("ValnevikCube", "Huxley.UI.Resources", out var img))
            {
                Icon = Icon.FromHandle(img.GetHicon());
            }
        }

        private void Send_Click(object sender, EventArgs e)
        {
            // Starting at Cancel means a false return from SendErrorTrap leaves the form open with
            // Cancel as the result.
            ErrorEmailSendingResult = ErrorEmailSendingResult.Cancel;
            try
            {
                if (SendErrorTrap())
                {
                    ErrorEmailSendingResult = ErrorEmailSendingResult.Send;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.Message, @"Error");
                ErrorEmailSendingResult = ErrorEmailSendingResult.Cancel;
                this.Close();
            }
        }

        public bool SendErrorTrap()
        {
            // Returns false without sending when the recipient box is empty.
            if (CheckRequired() == false) return false;
            // With the check box ticked, the typed text is wrapped by GatherErrorInfo and the
            // assembly version is filled in; otherwise the text goes alone with an empty version.
            // Code is always empty.
            var errorEmail = new ErrorEmail
            {
                Recipient = recipientTo.Text,
                Body = chkUseVersion.Checked ? GatherErrorInfo() : bodyTextbox.Text,
                Code = "",
                ApplicationVersion = chkUseVersion.Checked ? ActiveXHost.AssemblyVersion : "",
            };
            return FormDisplayErrorHandler.SendErrorMessage(errorEmail);
        }

        /// <summary>
        /// Places a help request before the typed text, with eight blank lines between the prompt
        /// and the text as room for an answer.
        /// </summary>
        private string GatherErrorInfo()
        {
            var moreInformation = new StringBuilder();
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine(" *** Can you help us? *** ");
            moreInformation.AppendLine("");

            moreInformation.AppendLine(
                "To help us investigate what went wrong, please tell us what you were doing when this error occurred:");
            moreInformation.AppendLine("(For example, which window were you in and what were you trying to do?)");

            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");
            moreInformation.AppendLine("");


            moreInformation.AppendLine(bodyTextbox.Text);


            return moreInformation.ToString();
        }

        private bool CheckRequired()
        {
            // Only an exactly empty string fails, so a recipient made of spaces passes.
            return recipientTo.Text != string.Empty;
        }
    }
}
