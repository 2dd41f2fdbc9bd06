/*
 * Turns specific application exceptions into warning dialogs with localised titles and messages.
 * Each Handle overload picks the text by the exception's code and shows it through the injected
 * IMessageBoxAlert. Some cases add a button action or a link that opens a web page, and some build
 * the message from the exception's own text with the part before the first colon removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.OAuth;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public partial class DefaultExceptionHandler
    {
        private readonly IUIContext _context;
        private readonly IMessageBoxAlert _messageBoxAlert;

        /// <summary>
        /// Uses a real MessageBoxAlert; the second constructor lets another IMessageBoxAlert be
        /// injected.
        /// </summary>
        public DefaultExceptionHandler(IUIContext context)
            : this(context, new MessageBoxAlert())
        {
        }

        public DefaultExceptionHandler(IUIContext context, IMessageBoxAlert messageBoxAlert)
        {
            _context = context;
            _messageBoxAlert = messageBoxAlert;
        }

        public void Handle(HuxleyValidationException exception)
        {
            var viewName = _context.LinkedView.ToString();
            // The validation text is localised for both the product profile and the name of the
            // linked view.
            var message = exception.GetLocalisedValidationResultText(_context.ProductProfile, viewName);

            _messageBoxAlert.Show(MessageBoxAlertType.Warning, message);
        }

        public void Handle(HuxleySingleTouchPayrollServiceException exception)
        {
            string title;
            string message;
            // The span to wrap in link markup starts at linkTextIndex in the message; the
            // unauthorised case sets the length to zero so its message is shown unchanged.
            var linkTextIndex = 153;
            var linkTextLength = 9;

            if (exception.ExceptionCode == ExceptionCodes.STPUnAuthorised) //unauthorized
            {
                title = Languages.SingleTouchPayrollServiceUnauthorised_Title;
                message = Languages.SingleTouchPayrollServiceUnauthorised_Message;
                linkTextIndex = 0;
                linkTextLength = 0;
            }
            else
            {
                title = Languages.SingleTouchPayrollServiceError_Title;
                message = Languages.SingleTouchPayrollServiceError_Message;
            }

            // The closing tag goes in first, at index plus length, so inserting the opening tag at
            // index does not shift the end position; doing it the other way round would move the
            // end six characters into the text.
            _messageBoxAlert.Show(MessageBoxAlertType.Warning, linkTextLength > 0 ? message.Insert(linkTextIndex + linkTextLength, "</LINK>").Insert(linkTextIndex, "<LINK>") : message, title, MessageBoxAlertButtons.OK, string.Empty, Languages.ButtonTextGotIt, string.Empty, null, new List<Action> { () => Process.Start(Constants.SingleTouchPayroll_SendPayEvent_ReportLater_LearnHow_Website) });
        }

        public void Handle(HuxleyPopeyeServiceException exception)
        {

            string title;
            string message;
            switch (exception.ExceptionCode)
            {
                case ExceptionCodes.PopeyeServiceCommunicationError:
                    title = Languages.BaseViewContainer_PopeyeServiceCommunicationError_Title;
                    message = Languages.BaseViewContainer_PopeyeServiceCommunicationError_Message;
                    break;
                case ExceptionCodes.PopeyeServiceNotFoundError:
                    title = Languages.BaseViewContainer_PopeyeServiceNotFoundError_Title;
                    message = Languages.BaseViewContainer_PopeyeServiceNotFoundError_Message;
                    break;
                case ExceptionCodes.PopeyeServiceCopyLinkError:
                    title = Languages.BaseViewContainer_PopeyeServiceCopyLinkError_Title;
                    message = Languages.BaseViewContainer_PopeyeServiceCopyLinkError_Message;
                    break;
                case ExceptionCodes.PopeyeServiceEmailCopyLinkError:
                    title = Languages.BaseViewContainer_PopeyeServiceEmailCopyLinkError_Title;
                    message = Languages.BaseViewContainer_PopeyeServiceEmailCopyLinkError_Message;
                    break;
                default:
                    title = Languages.BaseViewContainer_PopeyeServiceDefaultError_Title;
                    message = Languages.BaseViewContainer_PopeyeServiceDefaultError_Message;
                    break;
            }

            _messageBoxAlert.Show(MessageBoxAlertType.Warning,
                message,
                title,
                MessageBoxAlertButtons.OK);
        }

        public void Handle(HuxleySecurityException exception)
        {
            // Without an internet connection the message includes the localised support number,
            // and the button action opens the localised proxy-settings URL.
            if (exception.ExceptionCode == ExceptionCodes.NoInternetConnectionERD)
            {
                var supportNumber = LocalisationUtils.GetLocalisedText("Enum_SupportNumber", _context.ProductProfile, string.Empty);
                var supportUrl = LocalisationUtils.GetLocalisedText("Enum_BankFeeds_ProxySettingUrl", _context.ProductProfile, string.Empty); ;

                var title = Languages.No_Internet_Connection;
                var message = string.Format(Languages.Enum_ExceptionCodes_LiveServicesConnectionError, supportNumber);

                _messageBoxAlert.Show(MessageBoxAlertType.Warning, message, title, MessageBoxAlertButtons.OK, null, Languages.MessageBoxAlert_Close, null, null, new List<Action>() { () => Process.Start(supportUrl) });

                return;
            }

            // Any other code is shown as the localised text for that code.
            var localisedMessage = exception.ExceptionCode.GetLocalisedText(_context.ProductProfile);
            MessageBoxAlert.Show(MessageBoxAlertType.Warning, localisedMessage);
        }

        public void Handle(HuxleyMPoweredServicesException exception)
        {
            // Runs before the switch, so it also runs for the cases that show their own dialog and
            // return early.
            ResetAuthTokenIfRequired(exception.ExceptionCode);

            // Looked up for every code, though only the no-connection case below puts it in its
            // message.
            var supportNumber = LocalisationUtils.GetLocalisedText("Enum_SupportNumber", _context.ProductProfile, string.Empty);
            string title;
            string message;
            switch (exception.ExceptionCode)
            {
                case ExceptionCodes.NoInternetConnectionMSuper:
                    var supportUrl = LocalisationUtils.GetLocalisedText("Enum_MSuperService_ProxySettingUrl", _context.ProductProfile, string.Empty);

                    title = Languages.No_Internet_Connection;
                    message = string.Format(Languages.Enum_ExceptionCodes_LiveServicesConnectionError, supportNumber);

                    _messageBoxAlert.Show(MessageBoxAlertType.Warning, message, title, MessageBoxAlertButtons.OK, null, Languages.MessageBoxAlert_Close, null, null, new List<Action>() {() => Process.Start(supportUrl)});
                    return;
                case ExceptionCodes.MSuperExceededPaymentLimitError:
                    title = Languages.MSuperServiceExceededPaymentLimit_Title;
                    message = Languages.MSuperServiceExceededPaymentLimit_Message;

                    // Uses the overload that adds a link message and further link arguments, then
                    // returns without reaching the shared dialog at the end.
                    _messageBoxAlert.Show(MessageBoxAlertType.Warning, message, title, MessageBoxAlertButtons.OK, null, Languages.OKButtonText, null,
                        Languages.MSuperServiceExceededPaymentLimit_LinkMessage, 26, 50, "paysuper_update.htm");
                    return;
                case ExceptionCodes.MSuperNotAuthoriserError:
                    title = Languages.MSuperServiceNotAuthoriser_Title;
                    message = Languages.MSuperServiceNotAuthoriser_Message;
                    break;
                case ExceptionCodes.MSuperNotPayrollCreatorError:
                    title = Languages.MSuperServiceNotCreator_Title;
                    message = Languages.MSuperServiceNotCreator_Message;
                    break;
                case ExceptionCodes.MSuperMultipleProductNeedReAuthorisationError:
                    title = Languages.MSuperServiceInvalidAuthorisation_Title;
                    message = Languages.MSuperServiceInvalidAuthorisation_Message;
                    break;
                case ExceptionCodes.MSuperInvalidSupplierError:
                    title = Languages.MSuperServiceInvalidAuthoriser_Title;
                    message = Languages.MSuperServiceInvalidAuthoriser_Message;
                    break;
                case ExceptionCodes.MSuperMobileNumberNotVerified:
                    title = Languages.MSuperServiceMobileNumberNotVerified_Title;
                    message = Languages.MSuperServiceMobileNumberNotVerified_Message;
                    break;
                case ExceptionCodes.MSuperNotAuthenticatedError:
                    title = Languages.BaseViewContainer_MSuperServiceAuthenticationError_Title;
                    message = Languages.BaseViewContainer_MSuperServiceAuthenticationError_Message;
                    break;

                case ExceptionCodes.MSuperTwoFactorAuthAttemptLimtExceededError:
                    title = Languages.MSuperServiceExceededAttemptLimit_Title;
                    message = Languages.MSuperServiceExceededAttemptLimit_Message;
                    break;

                case ExceptionCodes.MSuperIncorrectSmsCodeError:
                    title = Languages.MSuperServiceIncorrectSmsCode_Title;
                    message = Languages.MSuperServiceIncorrectSmsCode_Message;
                    break;

                case ExceptionCodes.MSuperExpiredSmsCodeError:
                    title = Languages.MSuperServiceExpiredSmsCode_Title;
                    message = Languages.MSuperServiceExpiredSmsCode_Message;
                    break;

                case ExceptionCodes.MSuperVersionError:
                    title = Languages.BaseViewContainer_MSuperServiceVersionError_Title;
                    message = Languages.BaseViewContainer_MSuperServiceVersionError_Message;
                    break;

                case ExceptionCodes.MSuperInvalidBatch:
                    title = Languages.MSuperServiceInvalidBatch_Title;
                    // The part after the first colon is kept: "X1: bad batch" becomes " bad
                    // batch". With no colon IndexOf gives -1, so Substring(0) keeps it all; a
                    // colon at the very end keeps the message unchanged.
                    message = exception.Message;
                    //Remove error code before message
                    if (message.Length > message.IndexOf(":") + 1)
                    {
                        message = message.Substring(message.IndexOf(":") + 1);
                    }
                    message = string.Format(Languages.MSuperServiceInvalidBatch_Message, message);
                    break;

                case ExceptionCodes.MSuperServiceUnavailable:
                    title = Languages.MSuperServiceUnavailable_Title;
                    message = Languages.MSuperServiceUnavailable_Message;
                    break;
                //Unknown
                case ExceptionCodes.UnknownError:
                    // Strips the text before the first colon by the same rule as the invalid-batch
                    // case, then formats the rest into the unknown-error message.
                    title = Languages.BaseViewContainer_DefaultMPoweredServicesException_Title;

                    //Remove error code before message
                    message = exception.Message;
                    if (message.Length > message.IndexOf(":") + 1)
                    {
                        message = message.Substring(message.IndexOf(":") + 1);
                    }
                    message = string.Format(Languages.DefaultExceptionHandler_MSuperServiceUnknownError_Message, message);
                    break;
                // Any code not listed gets the generic MPowered services title and message.
                default:
                    message = Languages.BaseViewContainer_DefaultMPoweredServicesException_Message;
                    title = Languages.BaseViewContainer_DefaultMPoweredServicesException_Title;
                    break;
            }
            _messageBoxAlert.Show(MessageBoxAlertType.Warning, message, title, MessageBoxAlertButtons.OK);
        }

        /// <summary>
        /// Clears the stored OAuth results for both MSuper resources by setting each to null.
        /// </summary>
        private void ResetAuthToken()
        {
            _context.SetOAuthResult(OAuthResource.MSuper, null);
            _context.SetOAuthResult(OAuthResource.MSuperApp, null);
        }
    }
}
