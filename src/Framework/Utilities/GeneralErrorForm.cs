/*
 * Error dialog that passes the user's choices to an IErrorHandlerController given through
 * SetController. The send-details checkbox sets SendEmailOnClose, closing the form calls
 * CloseErrorView, and the two links open help or the error details. Most handlers return early
 * while no controller is set. The Close and Restart buttons and both links are wired in
 * InitializeComponent; the checkbox, cursor and Closing handlers are wired here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using EventArgs = System.EventArgs;
    public partial class GeneralErrorForm : Form, IDisposable
    {
        private IErrorHandlerController _controller;

        public GeneralErrorForm()
        {
            InitializeComponent();
            // Removing the handlers before adding them keeps CheckedChanged and Closing attached
            // at most once.
            UnsubscribeEvents();
            SubscribeEvents();
            RemoveUnderline();
        }

        private void SubscribeEvents()
        {
            cbSendDetails.CheckedChanged += cbSendDetails_CheckedChanged;
            cbSendDetails.MouseLeave += new EventHandler(cbSendDetails_MouseLeave);
            cbSendDetails.MouseHover += new EventHandler(cbSendDetails_MouseHover);

            Closing += HuxleyGeneralErrorHandlerForm_Closing;
        }

        private void cbSendDetails_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void cbSendDetails_MouseHover(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void UnsubscribeEvents()
        {
            cbSendDetails.CheckedChanged -= cbSendDetails_CheckedChanged;
            Closing -= HuxleyGeneralErrorHandlerForm_Closing;
        }

        private void HuxleyGeneralErrorHandlerForm_Closing(object sender, CancelEventArgs e)
        {
            if (_controller == null) return;
            _controller.CloseErrorView();
        }

        public void cbSendDetails_CheckedChanged(object sender, EventArgs e)
        {
            if (_controller == null) return;
            _controller.SendEmailOnClose = cbSendDetails.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            // Close raises the Closing handler, so the controller gets CloseErrorView before the
            // restart. Application.Restart starts a new instance, and Environment.Exit(1) then
            // ends this process with exit code 1. If that throws, the restart is tried once more
            // and the exception is rethrown.
            Close();
            try
            {
                Restart();
            }
            catch (System.Exception)
            {
                Restart();
                throw;
            }
        }

        private void Restart()
        {
            Application.Restart();
            Environment.Exit(1);
        }

        /// <summary>
        /// Explicit IDisposable implementation detaches events, then runs Form's disposal of
        /// controls.
        /// </summary>
        void IDisposable.Dispose()
        {
            UnsubscribeEvents();
            Dispose();
        }

        public void SetController(IErrorHandlerController controller)
        {
            _controller = controller;
            // Pushes the checkbox's current state so SendEmailOnClose is right even if the user
            // never touches the checkbox.
            _controller.SendEmailOnClose = cbSendDetails.Checked;
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _controller.SearchHelpSupportPage();
        }

        public void RemoveUnderline()
        {
            lnkHelp.LinkBehavior = LinkBehavior.NeverUnderline;
            lnkViewErrorDetails.LinkBehavior = LinkBehavior.NeverUnderline;
        }

        public void HideSendEmail()
        {
            // Unchecking raises CheckedChanged, so a controller that is already set gets
            // SendEmailOnClose = false. GeneralExceptionHandler calls SetController before this,
            // so that holds there.
            cbSendDetails.Checked = false;
            cbSendDetails.Visible = false;
        }

        private void lnkViewErrorDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_controller == null) return;
            _controller.ViewErrorDetails();
        }
    }
}
