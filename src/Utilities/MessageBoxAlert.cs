/*
 * Shows a modal alert dialog with a title caption, a message, up to three buttons and an optional
 * clickable link, and returns the DialogResult of the button the user picks. The static Show
 * overloads funnel inward: ones that take an alert type resolve the caption with GetCaptionText,
 * the button set picks default button texts, and the innermost overloads build a form, call one
 * Setup helper to set button texts, results, AcceptButton and CancelButton, fill the message, and
 * show it with ShowDialog. OnLoad then centres whichever buttons are still visible and widens the
 * form if the title caption crowds the picture box. The static _logPath is the only state shared
 * between calls: ShowLog sets it, the left button's click handler reads it, and the main Show
 * overload clears it after the dialog returns. The IMessageBoxAlert members forward to the static
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Win32;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public partial class MessageBoxAlert : Form, IMessageBoxAlert
    {
        /// <summary>
        /// Pixel gap placed between adjacent visible buttons, and also the smallest gap allowed
        /// between the title caption and the picture box.
        /// </summary>
        private const int ButtonSpacing = 15;

        /// <summary>
        /// The controls come from InitializeComponent; a Setup helper later assigns button texts
        /// and results, so a form built only by this constructor has no button results.
        /// </summary>
        public MessageBoxAlert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="Form.OnLoad"/>
        /// </summary>
        /// <param name="e"><see cref="Form.OnLoad"/></param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // In high-contrast mode the title panel takes the form's default back colour instead
            // of the fixed white.
            panel1.BackColor = SystemInformation.HighContrast ? DefaultBackColor : System.Drawing.Color.White;
            
            // Runs in OnLoad because the Setup helpers have already hidden the unused buttons by
            // then, and both layout steps depend on which buttons are visible.
            ApplyButtonLayout();
            AdjustFormWidthForOverlappingControls();
        }

        /// <summary>
        /// Sets the shared log path before the dialog opens. The path is read by the View Log
        /// button and cleared once the dialog has returned.
        /// </summary>
        public static DialogResult ShowLog(MessageBoxAlertType alertType, string message, string logPath)
        {
            _logPath = logPath;
            // An empty caption makes GetCaptionText fall back to the alert type's localised text;
            // LogOK puts View Log on the left and OK on the right.
            return Show(alertType, message, string.Empty, MessageBoxAlertButtons.LogOK);
        }

        public static DialogResult ShowLog(MessageBoxAlertType alertType, string message, string titleCaption, string logPath, IEnumerable<System.Action> linkActionList = null)
        {
            _logPath = logPath;
            // Passes link actions through, so the message may carry <LINK> tags; no parent form is
            // given.
            return Show(alertType, message, titleCaption, MessageBoxAlertButtons.LogOK, null, linkActionList);
        }

        public static DialogResult Show(MessageBoxAlertType alertType, string message)
        {
            // An empty title caption means the caption becomes the alert type's localised text.
            return Show(alertType, message, string.Empty, MessageBoxAlertButtons.OK);
        }

        public static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption)
        {
            return Show(alertType, message, titleCaption, MessageBoxAlertButtons.OK);
        }
        public static DialogResult Show(MessageBoxAlertType alertType, string message, MessageBoxAlertButtons alertButtons)
        {
            return Show(alertType, message, string.Empty, alertButtons);
        }

        public static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons)
        {
            // The caption is resolved here, so the overload called next receives a finished
            // caption string.
            var captionText = GetCaptionText(alertType, titleCaption);
            return Show(message, captionText, alertButtons);
        }

        public static DialogResult Show(string message, string titleCaption, MessageBoxAlertButtons alertButtons)
        {
            // No parent form and no link actions, so ShowDialog picks its own owner and the
            // message is shown as plain text.
            return Show(message, titleCaption, alertButtons, null, null);
        }

        private static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons, Form parentForm, IEnumerable<System.Action> linkActionList = null)
        {
            var captionText = GetCaptionText(alertType, titleCaption);
            return Show(message, captionText, alertButtons, parentForm, linkActionList);
        }

        private static DialogResult Show(string message, string titleCaption, MessageBoxAlertButtons alertButtons, Form parentForm, IEnumerable<System.Action> linkActionList = null)
        {
            // Default button texts for each button set; the ampersand marks the letter used as a
            // keyboard access key. A set with no case here, such as CancelTellMeMore, leaves all
            // three texts null.
            string leftText = null;
            string centerText = null;
            string rightText = null;
            switch (alertButtons)
            {
                case MessageBoxAlertButtons.OK:
                    // A single OK uses only the centre button; left and right stay null and are
                    // hidden later.
                    centerText = "&OK";
                    break;
                case MessageBoxAlertButtons.OKCancel:
                    leftText = "&OK";
                    rightText = "&Cancel";
                    break;
                case MessageBoxAlertButtons.YesNo:
                    leftText = "&Yes";
                    rightText = "&No";
                    break;
                // The only set here that fills all three positions.
                case MessageBoxAlertButtons.YesNoCancel:
                    leftText = "&Yes";
                    centerText = "&No";
                    rightText = "&Cancel";
                    break;
                case MessageBoxAlertButtons.EraseCancel:
                    leftText = "&Erase";
                    rightText = "&Cancel";
                    break;
                case MessageBoxAlertButtons.RetryCancel:
                    leftText = "&Retry";
                    rightText = "&Cancel";
                    break;
                case MessageBoxAlertButtons.LogOK:
                    // The left button is the one whose Click handler opens the file stored in
                    // _logPath.
                    leftText = "&View Log";
                    rightText = "&OK";
                    break;
            }
            return Show(message, titleCaption, alertButtons, leftText, centerText, rightText, parentForm, linkActionList);
        }

        public static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
            string leftText, string centerText, string rightText, Form parentForm = null, IEnumerable<System.Action> linkActionList = null)
        {
            var captionText = GetCaptionText(alertType, titleCaption);

            return Show(message, captionText, alertButtons, leftText, centerText, rightText, parentForm, linkActionList);
        }

        public static DialogResult Show(string message, string caption, MessageBoxAlertButtons alertButtons,
            string leftText, string centerText, string rightText, Form parentForm = null, IEnumerable<System.Action> linkActionList = null)
        {
            
            // The using block disposes the form after ShowDialog returns, so no control of it can
            // be read once this method exits.
            using (var mba = new MessageBoxAlert())
            {
                // Each button set maps to one Setup helper that sets texts and results and hides
                // unused buttons; a set with no case leaves the buttons as InitializeComponent
                // built them, with no results assigned.
                switch (alertButtons)
                {
                    case MessageBoxAlertButtons.OK:
                        {
                            mba.SetupOneButton(centerText, DialogResult.OK);
                            break;
                        }
                    case MessageBoxAlertButtons.OKCancel:
                        {
                            mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.OK, DialogResult.Cancel);
                            break;
                        }
                    case MessageBoxAlertButtons.YesNo:
                        {
                            mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.Yes, DialogResult.No);
                            break;
                        }
                    // Shares the Yes/No/Cancel layout, so the three buttons return Yes, No and
                    // Cancel whatever texts they show.
                    case MessageBoxAlertButtons.CancelTellMeMoreContinue:
                    case MessageBoxAlertButtons.YesNoCancel:
                        {
                            mba.SetupYesNoCancel(leftText, centerText, rightText);
                            break;
                        }
                    case MessageBoxAlertButtons.LogOK:
                        {
                            // The left View Log button returns Cancel and is the CancelButton,
                            // while the right OK is the AcceptButton; clicking View Log both runs
                            // btnLeft_Click and closes the dialog with Cancel.
                            mba.SetupTwoButtonsAcceptRight(leftText, rightText, DialogResult.Cancel, DialogResult.OK);
                            break;
                        }
                    case MessageBoxAlertButtons.CancelTellMeMore:
                        {
                            // Arguments go in the order centre text, then left text, matching the
                            // helper's parameter order.
                            mba.SetupCancelTellMeMore(centerText, leftText);
                            break;
                        }
                    case MessageBoxAlertButtons.EraseCancel:
                        {
                            mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.OK, DialogResult.Cancel);
                            // Puts the Cancel button first in the tab order, while Erase stays the
                            // AcceptButton.
                            mba.btnRight.TabIndex = 0;
                            break;
                        }
                    case MessageBoxAlertButtons.RetryCancel:
                        {
                            mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.Retry, DialogResult.Cancel);
                            break;
                        }
                }

                // Link mode needs a non-empty action list and a message with a <LINK> tag followed
                // by a </LINK>; otherwise the raw message, tags included, goes into the plain
                // label, which shows ampersands literally because mnemonics are off.
                if (linkActionList != null && linkActionList.Any() && HasLinkText(message))
                {
                    mba.SetLinkLabel(message, linkActionList);
                }
                else
                {
                    mba.lblMessage.Text = message;
                }

                mba.lblTitleCaption.Text = caption;


                // Every open form is checked, so if several are MDI containers the last one in
                // Application.OpenForms supplies the window text and icon; with none, the form
                // keeps the text and icon from its resources.
                foreach (Form form in Application.OpenForms)
                {
                    if (form.IsMdiContainer)
                    {
                        mba.Text = form.Text;
                        mba.Icon = form.Icon;
                    }
                }

                // Without a parent form the dialog's owner is whatever ShowDialog() picks by
                // default. The log path is cleared once the dialog is gone, so a later non-log
                // dialog does not reuse it.
                try
                {
                    return parentForm == null ? mba.ShowDialog() : mba.ShowDialog(parentForm);
                }
                finally
                {
                    _logPath = string.Empty;
                }
            }
        }

        /// <summary>
        /// If there is not atleast one button space between titlecaption and message box icon,
        /// window width has to be adjusted so that buttons don't come over the title caption or icon.
        /// </summary>
        private void AdjustFormWidthForOverlappingControls()
        {
            // Horizontal gap from the caption's right edge to the picture box. For example, a
            // picture at X 300 and a caption at X 10 that is 285 wide give 5, which is under 15,
            // so the form grows by 10; an overlapping caption gives a negative gap and a larger
            // increase.
            int spaceBetweenControls = pictureBox1.Location.X -
                                       (lblTitleCaption.Location.X + lblTitleCaption.Width);

            if (spaceBetweenControls < ButtonSpacing)
            {
                Width = Width + ButtonSpacing - spaceBetweenControls;
            }
        }

        private static string GetCaptionText(MessageBoxAlertType alertType, string titleCaption)
        {
            // Null and empty both count as no caption; any other text, even whitespace, is used as
            // given.
            if (string.IsNullOrEmpty(titleCaption))
            {
                return alertType.GetLocalisedText();
            }
            return titleCaption;
        }

        private const string LINKSTART = "<LINK>";
        private const string LINKEND = "</LINK>";

        /// <summary>
        /// True only when a start tag is followed later by an end tag. "a
        /// &lt;LINK&gt;b&lt;/LINK&gt;" finds the start at 2, searches from 8 and finds the end at
        /// 9, so it returns true; "&lt;/LINK&gt; &lt;LINK&gt;" returns false.
        /// </summary>
        private static bool HasLinkText(string message)
        {
            int startIndex = message.IndexOf(LINKSTART, System.StringComparison.Ordinal);
            return startIndex >= 0 &&
                   message.IndexOf(LINKEND, startIndex + LINKSTART.Length, System.StringComparison.Ordinal) > 0;
        }

        /// <summary>
        /// Each action consumes the next tag pair in order. Because tags are stripped before the
        /// next search, each link's start and length already match the final text.
        /// </summary>
        private void SetLinkLabel(string message, IEnumerable<System.Action> linkActionList)
        {
            if (linkActionList == null)
            {
                // The main Show overload only calls this with a non-null list, but the check still
                // guards any other caller.
                throw new System.ArgumentNullException(nameof(linkActionList));
            }

            linkLabel.Links.Clear();
            foreach (var linkAction in linkActionList)
            {
                int length = 0;
                // Example: "See <LINK>log</LINK> now" gives start 4; removing the start tag leaves
                // "See log</LINK> now", the end tag is found at 7, and removing it gives "See log
                // now" with a link at 4, length 3 covering "log".
                int startIndex = message.IndexOf(LINKSTART, System.StringComparison.Ordinal);
                if (startIndex < 0)
                {
                    // More actions than tag pairs stop the loop here; tag pairs beyond the number
                    // of actions stay in the text as literal tags.
                    break;
                }
                message = message.Substring(0, startIndex) + message.Substring(startIndex + LINKSTART.Length);
                int endIndex = message.IndexOf(LINKEND, System.StringComparison.Ordinal);
                // When no end tag follows the start, length stays 0 and a zero-length link is
                // still added for this action.
                if (endIndex > startIndex)
                {
                    message = message.Substring(0, endIndex) + message.Substring(endIndex + LINKEND.Length);
                    length = endIndex - startIndex;
                }
                linkLabel.Links.Add(startIndex, length, linkAction);
            }

            linkLabel.Text = message;
            // The link label copies the message label's place, size, padding, font and size limits
            // so it stands in for it exactly; the plain label is then hidden.
            linkLabel.Location = lblMessage.Location;
            linkLabel.Size = lblMessage.Size;
            linkLabel.Padding = lblMessage.Padding;
            linkLabel.Font = lblMessage.Font;
            linkLabel.MaximumSize = lblMessage.MaximumSize;
            linkLabel.MinimumSize = lblMessage.MinimumSize;

            linkLabel.Visible = true;
            lblMessage.Visible = false;
            linkLabel.BringToFront();
        }

        /// <summary>
        ///   Shows the MessageBox with the specified parameters.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message text to display.</param>
        /// <param name="titleCaption">The message box caption text.</param>
        /// <param name="alertButtons">Either OK, OKCancel, or YesNoCancel.</param>
        /// <param name="leftText">The left text.</param>
        /// <param name="centerText">The center text.</param>
        /// <param name="rightText">The right text.</param>
        /// <param name="linkLabelText">The link label text.</param>
        /// <param name="linkLabelPositionX">The link label position X.</param>
        /// <param name="linkLabelPositionY">The link label position Y.</param>
        public static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
            string leftText, string centerText, string rightText, string linkLabelText, int linkLabelPositionX, int linkLabelPositionY, string helpHyperlink = null)
        {
            // Here the message always goes into the plain label through SetMessageBoxParams, and
            // the link label is an extra control at the given coordinates, so both are visible.
            using (var mba = new MessageBoxAlert())
            {
                SetMessageBoxParams(alertType, message, titleCaption, alertButtons, leftText, centerText, rightText, mba);

                if (!string.IsNullOrEmpty(linkLabelText))
                {
                    mba.linkLabel.Visible = true;
                    mba.linkLabel.Text = linkLabelText;
                    mba.linkLabel.Location = new System.Drawing.Point(linkLabelPositionX, linkLabelPositionY);
                    // The whole link text is one link whose data is the help page string; a null
                    // helpHyperlink leaves the link doing nothing when clicked.
                    mba.linkLabel.Links.Add(0, linkLabelText.Length, helpHyperlink);
                    mba.linkLabel.BringToFront();
                }

                SetMessageBoxTextAndIconForOpenForms(mba);

                // No parent form is passed on this path, so ShowDialog chooses the owner.
                return mba.ShowDialog();
            }
        }

        /// <summary>
        ///   Shows the MessageBox with the specified parameters.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message text to display.</param>
        /// <param name="titleCaption">The message box caption text.</param>
        /// <param name="alertButtons">Either OK, OKCancel, or YesNoCancel.</param>
        /// <param name="leftText">The left text.</param>
        /// <param name="centerText">The center text.</param>
        /// <param name="rightText">The right text.</param>
        /// <param name="linkLabelText">The link label text.</param>
        /// <param name="linkLabelPositionX">The link label position X.</param>
        /// <param name="linkLabelPositionY">The link label position Y.</param>
        public static DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
            string leftText, string centerText, string rightText, string linkLabelText, int linkLabelPositionX, int linkLabelPositionY, System.Action action)
        {
            using (var mba = new MessageBoxAlert())
            {
                SetMessageBoxParams(alertType, message, titleCaption, alertButtons, leftText, centerText, rightText, mba);

                if (!string.IsNullOrEmpty(linkLabelText))
                {
                    mba.linkLabel.Visible = true;
                    mba.linkLabel.Text = linkLabelText;
                    mba.linkLabel.Location = new System.Drawing.Point(linkLabelPositionX, linkLabelPositionY);
                    // The link data is the Action itself, which linkLabel_LinkClicked invokes on
                    // click.
                    mba.linkLabel.Links.Add(0, linkLabelText.Length, action);
                    mba.linkLabel.BringToFront();
                }

                SetMessageBoxTextAndIconForOpenForms(mba);

                return mba.ShowDialog();
            }
        }

        private static void SetMessageBoxTextAndIconForOpenForms(MessageBoxAlert mba)
        {
            // Same rule as in the main Show overload: the last MDI container found supplies the
            // window text and icon.
            foreach (Form form in Application.OpenForms)
            {
                if (form.IsMdiContainer)
                {
                    mba.Text = form.Text;
                    mba.Icon = form.Icon;
                }
            }
        }

        /// <summary>
        /// The caption rule is the same as GetCaptionText. Link tags in the message are not
        /// processed on this path.
        /// </summary>
        private static void SetMessageBoxParams(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons, string leftText, string centerText, string rightText, MessageBoxAlert mba)
        {
            // Starts from the alert type's text and replaces it only with a non-empty title,
            // giving the same result as GetCaptionText.
            string messageBoxCaption = alertType.GetLocalisedText();

            if (!string.IsNullOrEmpty(titleCaption))
            {
                messageBoxCaption = titleCaption;
            }

            // The same mapping from button set to Setup helper as in the main Show overload; the
            // two are separate copies and change together only if both are edited.
            switch (alertButtons)
            {
                case MessageBoxAlertButtons.OK:
                {
                    mba.SetupOneButton(centerText, DialogResult.OK);
                    break;
                }
                case MessageBoxAlertButtons.OKCancel:
                {
                    mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.OK, DialogResult.Cancel);
                    break;
                }
                case MessageBoxAlertButtons.YesNo:
                {
                    mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.Yes, DialogResult.No);
                    break;
                }
                case MessageBoxAlertButtons.CancelTellMeMoreContinue:
                case MessageBoxAlertButtons.YesNoCancel:
                {
                    mba.SetupYesNoCancel(leftText, centerText, rightText);
                    break;
                }
                case MessageBoxAlertButtons.LogOK:
                {
                    mba.SetupTwoButtonsAcceptRight(leftText, rightText, DialogResult.Cancel, DialogResult.OK);
                    break;
                }
                case MessageBoxAlertButtons.CancelTellMeMore:
                {
                    mba.SetupCancelTellMeMore(centerText, leftText);
                    break;
                }
                case MessageBoxAlertButtons.EraseCancel:
                {
                    mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.OK, DialogResult.Cancel);
                    mba.btnRight.TabIndex = 0;
                    break;
                }
                case MessageBoxAlertButtons.RetryCancel:
                {
                    mba.SetupTwoButtonsAcceptLeft(leftText, rightText, DialogResult.Retry, DialogResult.Cancel);
                    break;
                }
            }

            mba.lblMessage.Text = message;
            mba.lblTitleCaption.Text = messageBoxCaption;
        }

        /// <summary>
        /// Link data is either a help page string or an Action, and both checks run, so whichever
        /// type was stored acts and null data does nothing; clicking a link does not close the
        /// dialog.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var helpFilePage = e.Link.LinkData as string;
            if (!string.IsNullOrWhiteSpace(helpFilePage))
            {
                // Opens help for that page with this dialog passed as the window.
                HelpUtility.LaunchHelp(helpFilePage, this);
            }
            var linkAction = e.Link.LinkData as System.Action;
            linkAction?.Invoke();
        }

        /// <summary>
        /// Results are fixed to Yes, No and Cancel; only the texts vary, so callers of
        /// CancelTellMeMoreContinue also receive Yes, No or Cancel.
        /// </summary>
        private void SetupYesNoCancel(string leftText, string centerText, string rightText)
        {
            btnLeft.Text = leftText;
            btnLeft.DialogResult = DialogResult.Yes;
            AcceptButton = btnLeft;

            btnCentre.Text = centerText;
            btnCentre.DialogResult = DialogResult.No;

            btnRight.Text = rightText;
            btnRight.DialogResult = DialogResult.Cancel;
            CancelButton = btnRight;
        }

        /// <summary>
        /// The right button is hidden, so OnLoad centres the left and centre buttons as a pair.
        /// </summary>
        private void SetupCancelTellMeMore(string centerText, string leftText)
        {
            btnRight.Visible = false;

            btnLeft.Text = leftText;
            btnLeft.DialogResult = DialogResult.Cancel;
            CancelButton = btnLeft;

            btnCentre.Text = centerText;
            btnCentre.DialogResult = DialogResult.Yes;
            // AcceptButton and CancelButton both point at the left button, which returns Cancel,
            // so only the centre button itself yields Yes.
            AcceptButton = btnLeft;
        }

        /// <summary>
        /// The one visible button is both AcceptButton and CancelButton, so Enter, Escape and a
        /// title-bar close all return its result.
        /// </summary>
        private void SetupOneButton(string centerText, DialogResult centreResult)
        {
            btnLeft.Visible = false;
            btnRight.Visible = false;

            btnCentre.Text = centerText;
            btnCentre.DialogResult = centreResult;
            AcceptButton = btnCentre;
            CancelButton = btnCentre;
        }

        /// <summary>
        /// Left returns leftResult and is the AcceptButton; right returns rightResult and is the
        /// CancelButton.
        /// </summary>
        private void SetupTwoButtonsAcceptLeft(string leftText, string rightText, DialogResult leftResult, DialogResult rightResult)
        {
            btnCentre.Visible = false;

            btnLeft.Text = leftText;
            btnLeft.DialogResult = leftResult;
            AcceptButton = btnLeft;

            btnRight.Text = rightText;
            btnRight.DialogResult = rightResult;
            CancelButton = btnRight;
        }

        /// <summary>
        /// The reverse of SetupTwoButtonsAcceptLeft: the right button is the AcceptButton and the
        /// left one is the CancelButton.
        /// </summary>
        private void SetupTwoButtonsAcceptRight(string leftText, string rightText, DialogResult leftResult, DialogResult rightResult)
        {
            btnCentre.Visible = false;

            btnLeft.Text = leftText;
            btnLeft.DialogResult = leftResult;
            CancelButton = btnLeft; 

            btnRight.Text = rightText;
            btnRight.DialogResult = rightResult;
            AcceptButton = btnRight;
        }

        /// <summary>
        /// Only a user close (title bar button, Alt+F4) is remapped, and it is remapped to whatever
        /// the cancel button returns. For example, a YesNo dialog closed this way returns No. A
        /// clicked button's result is kept: under Mono it too closes with UserClosing.
        /// </summary>
        private void MessageBoxAlert_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CancelButton != null && e.CloseReason == CloseReason.UserClosing
                && (DialogResult == DialogResult.None || DialogResult == DialogResult.Cancel))
            {
                // For a LogOK dialog the cancel button is View Log, whose result is Cancel, so a
                // title-bar close returns Cancel.
                DialogResult = CancelButton.DialogResult;
            }
        }

        /// <summary>
        /// Wired to the left button of every dialog, but it acts only while _logPath names an
        /// existing file, which is only the case for dialogs opened by ShowLog.
        /// </summary>
        private void btnLeft_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_logPath))
            {
                return;
            }

            if (!System.IO.File.Exists(_logPath))
            {
                return;
            }


            // The button's own DialogResult still closes the dialog after this handler runs.
            Win32Wrapper.LaunchTextFile(_logPath);
        }

        /// <summary>
        /// Shared by every instance. ShowLog sets it before showing the dialog and it is reset once
        /// the dialog returns, so the View Log button only opens a file for the dialog that ShowLog
        /// opened.
        /// </summary>
        private static string _logPath = string.Empty;

        public static void ShowErrorMessage(System.Exception ex, bool getInnerException)
        {
            // Uses the message from GetInnermostException when asked, otherwise the exception's
            // own message.
            string message = getInnerException ? ex.GetInnermostException().Message : ex.Message;
            ShowErrorMessage(message);
        }

        public static void ShowErrorMessage(string message)
        {
            // The caption "Error" is non-empty, so the alert type's localised text is not used as
            // caption.
            Show(MessageBoxAlertType.Error, message, "Error", MessageBoxAlertButtons.OK);
        }

        public static DialogResult Show(MessageBoxAlertType messageBoxAlertType, string message, Form form)
        {
            // Routes through the private overload that passes the form to ShowDialog as the owner.
            return Show(messageBoxAlertType, message, string.Empty, MessageBoxAlertButtons.OK, form);
        }

        /// <summary>
        /// Each interface member calls the matching static method, which builds its own form, so
        /// the instance used to make the call is never shown itself.
        /// </summary>
        DialogResult IMessageBoxAlert.Show(MessageBoxAlertType alertType, string message)
        {
            return Show(alertType, message);
        }

        void IMessageBoxAlert.ShowErrorMessage(string message)
        {
            ShowErrorMessage(message);
        }

        DialogResult IMessageBoxAlert.Show(MessageBoxAlertType alertType, string message, string titleCaption)
        {
            return Show(alertType, message, titleCaption);
        }

        DialogResult IMessageBoxAlert.Show(MessageBoxAlertType alertType, string message, MessageBoxAlertButtons alertButtons)
        {
            return Show(alertType, message, alertButtons);
        }

        DialogResult IMessageBoxAlert.Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons)
        {
            return Show(alertType, message, titleCaption, alertButtons);
        }

        /// <summary>
        /// Forwards to the public overload with caller-supplied button texts, parent form and link
        /// actions.
        /// </summary>
        DialogResult IMessageBoxAlert.Show(
            MessageBoxAlertType alertType,
            string message,
            string titleCaption,
            MessageBoxAlertButtons alertButtons,
            string leftText,
            string centerText,
            string rightText,
            Form parentForm,
            IEnumerable<System.Action> linkActionList)
        {
            return Show(alertType, message, titleCaption, alertButtons, leftText, centerText, rightText, parentForm, linkActionList);
        }

        void IMessageBoxAlert.ShowErrorMessage(System.Exception ex, bool getInnerException)
        {
            ShowErrorMessage(ex, getInnerException);
        }

        DialogResult IMessageBoxAlert.Show(MessageBoxAlertType messageBoxAlertType, string message, Form form)
        {
            return Show(messageBoxAlertType, message, form);
        }

        DialogResult IMessageBoxAlert.ShowLog(MessageBoxAlertType alertType, string message, string titleCaption, string logPath, IEnumerable<System.Action> linkActionList)
        {
            return ShowLog(alertType, message, titleCaption, logPath, linkActionList);
        }

        /// <summary>
        /// The string argument selects the help-page overload, not the Action one.
        /// </summary>
        DialogResult IMessageBoxAlert.Show(
            MessageBoxAlertType alertType,
            string message,
            string titleCaption,
            MessageBoxAlertButtons alertButtons,
            string leftText,
            string centerText,
            string rightText,
            string linkLabelText,
            int linkLabelPositionX,
            int linkLabelPositionY,
            string hpyerlink)
        {
            return Show(alertType, message, titleCaption, alertButtons, leftText, centerText, rightText, linkLabelText,
                linkLabelPositionX,
                linkLabelPositionY, hpyerlink);
        }

        /// <summary>
        /// The Action argument selects the overload that stores the Action as link data.
        /// </summary>
        DialogResult IMessageBoxAlert.Show(
            MessageBoxAlertType alertType,
            string message,
            string titleCaption,
            MessageBoxAlertButtons alertButtons,
            string leftText,
            string centerText,
            string rightText,
            string linkLabelText,
            int linkLabelPositionX,
            int linkLabelPositionY,
            System.Action action)
        {
            return Show(alertType, message, titleCaption, alertButtons, leftText, centerText, rightText, linkLabelText,
                linkLabelPositionX,
                linkLabelPositionY, action);
        }

        private void ApplyButtonLayout()
        {
            var leftVisible = btnLeft.Visible;
            var centreVisible = btnCentre.Visible;
            var rightVisible = btnRight.Visible;

            // Width of the visible buttons plus the gaps between them.
            var totalButtonWidth = GetTotalButtonWidth(leftVisible, centreVisible, rightVisible);

            var containerWidth = panel3.ClientSize.Width;

            var diff = containerWidth - totalButtonWidth;
            // Half the spare width goes on the left, which centres the row. For example, a
            // 400-pixel panel with two 75-pixel buttons gives 165 total, 235 spare and a left edge
            // at 117 (integer division); if the buttons are wider than the panel the value is
            // negative.
            var leftLocation = diff / 2;
            PositionButtons(leftLocation, leftVisible, centreVisible, rightVisible);
        }

        private void PositionButtons(
            int leftPosition,
            bool leftVisible,
            bool centreVisible,
            bool rightVisible)
        {
            // Buttons are placed left to right in left, centre, right order, each starting one
            // spacing after the previous button's right edge. In the example above, the right
            // button starts at 117 + 75 + 15 = 207.
            var nextPosition = leftPosition;

            if (leftVisible)
            {
                btnLeft.Left = nextPosition;
                nextPosition = btnLeft.Right + ButtonSpacing;
            }

            if (centreVisible)
            {
                btnCentre.Left = nextPosition;
                nextPosition = btnCentre.Right + ButtonSpacing;
            }

            if (rightVisible)
            {
                btnRight.Left = nextPosition;
            }
        }

        private int GetTotalButtonWidth(bool leftVisible, bool centreVisible, bool rightVisible)
        {
            int widthTotal = 0;
            // Starting at -1 makes the final count the number of gaps, one less than the number of
            // visible buttons; with no visible buttons the total comes out at -15.
            int buttonCount = -1;

            if (leftVisible)
            {
                widthTotal = widthTotal + btnLeft.Width;
                buttonCount++;
            }

            if (centreVisible)
            {
                widthTotal = widthTotal + btnCentre.Width;
                buttonCount++;
            }

            if (rightVisible)
            {
                widthTotal = widthTotal + btnRight.Width;
                buttonCount++;
            }

            return widthTotal + (buttonCount * ButtonSpacing);
        }
    }
}
