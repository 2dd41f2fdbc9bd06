using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Any method which has to do with Dialog should mandatorily deal with DialogResult so as to know
    /// how user has gone about the Dialog.
    /// </summary>
    public interface IMessageBoxAlert
    {
        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message);

        /// <summary>
        /// Shows the error message.
        /// </summary>
        /// <param name="message">The message.</param>
        void ShowErrorMessage(string message);

        /// <summary>
        /// Shows the log message box.
        /// </summary>
        /// <param name="alertType">An AlertType.</param>
        /// <param name="message">A message to be shown.</param>
        /// <param name="titleCaption">Title to be shown in the header of the form.</param>
        /// <param name="logPath">Absolute path to be shown in the LinkLabel field to which on being clicked the messagebox will redirect.</param>
        /// <param name="linkActionList">List of actions to be passed with OpenAuditLogActionBase type to display Open Audit Log LinkLabel with different paths.</param>
        /// <returns></returns>
        DialogResult ShowLog(MessageBoxAlertType alertType, string message, string titleCaption, string logPath, IEnumerable<Action> linkActionList = null);
        
        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="titleCaption">The title caption.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption);

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="alertButtons">The alert buttons.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, MessageBoxAlertButtons alertButtons);

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="titleCaption">The title caption.</param>
        /// <param name="alertButtons">The alert buttons.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons);

        /// <summary>
        /// Shows the specified alert type.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="titleCaption">The title caption.</param>
        /// <param name="alertButtons">The alert buttons.</param>
        /// <param name="leftText">The left text.</param>
        /// <param name="centerText">The center text.</param>
        /// <param name="rightText">The right text.</param>
        /// <param name="parentForm"></param>
        /// <param name="linkActionList">List of actions to be passed with OpenAuditLogActionBase type to display Open Audit Log LinkLabel with different paths.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
            string leftText, string centerText, string rightText, Form parentForm = null, IEnumerable<Action> linkActionList = null);
        
        /// <summary>
        /// Shows the specified alert type.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="titleCaption">The title caption.</param>
        /// <param name="alertButtons">The alert buttons.</param>
        /// <param name="leftText">The left text.</param>
        /// <param name="centerText">The center text.</param>
        /// <param name="rightText">The right text.</param>
        /// <param name="linkLabelText">The link label text.</param>
        /// <param name="linkLabelPositionX">The link label position x</param>
        /// <param name="linkLabelPositionY">The link label position y.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
                                string leftText, string centerText, string rightText, string linkLabelText, int linkLabelPositionX, int linkLabelPositionY, string hpyerlink = null);
        
        /// <summary>
        /// Shows the specified alert type.
        /// </summary>
        /// <param name="alertType">Type of the alert.</param>
        /// <param name="message">The message.</param>
        /// <param name="titleCaption">The title caption.</param>
        /// <param name="alertButtons">The alert buttons.</param>
        /// <param name="leftText">The left text.</param>
        /// <param name="centerText">The center text.</param>
        /// <param name="rightText">The right text.</param>
        /// <param name="linkLabelText">The link label text.</param>
        /// <param name="linkLabelPositionX">The link label position x</param>
        /// <param name="linkLabelPositionY">The link label position y.</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType alertType, string message, string titleCaption, MessageBoxAlertButtons alertButtons,
                                string leftText, string centerText, string rightText, string linkLabelText, int linkLabelPositionX, int linkLabelPositionY, 
                                Action actionOnHyperLinkClick);

        /// <summary>
        /// getInnerException selects whether the inner exception contributes to the displayed text.
        /// </summary>
        void ShowErrorMessage(Exception ex, bool getInnerException);

        /// <summary>
        /// Show message on specific form.
        /// </summary>
        /// <param name="messageBoxAlertType">MessageBoxAlert Type.</param>
        /// <param name="message">message string</param>
        /// <param name="form">parent window on which message should be displayed</param>
        /// <returns></returns>
        DialogResult Show(MessageBoxAlertType messageBoxAlertType, string message, Form form);
    }

    /// <summary>
    /// The explicit numeric values may be relied on by casts or stored values, so existing members
    /// should not be renumbered.
    /// </summary>
    public enum MessageBoxAlertType
    {
        Information = 0,
        Error = 1,
        Question = 2,
        Warning = 3,
    }

    /// <summary>
    /// The values run from 0 to 8 without gaps. New members should be appended so that existing
    /// numbers stay stable.
    /// </summary>
    public enum MessageBoxAlertButtons
    {
        OK = 0,
        OKCancel = 1,
        YesNo = 2,
        EraseCancel = 3,
        RetryCancel = 4,
        YesNoCancel = 5,
        LogOK = 6,
        CancelTellMeMore = 7,
        CancelTellMeMoreContinue = 8
    }

    /// <summary>
    /// Contains values related to Dialog result of user actions. Values should be used when
    /// a dialog result is required for FEature on which choice is being chosen.
    /// </summary>
    public enum DialogResultStatus
    {
        OK = 0,
        SubscribeNow = 1,
        UpdateNow = 2,
        InGracePeriodUpdate = 3,
        PostGracePeriodUpdate = 4,
        SubscribeForExpired = 5,
        OpenAsReadOnly = 6,
        Cancel = 7,
        None = 8
    }
}
