/*
 * Backs an error view for a GeneralException: SetGeneralException must come first, since opening
 * the details, searching help and the optional email on close all read the stored exception.
 */
using VALNEVIK.Huxley.UI.Framework.Exception;
using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class GeneralErrorHandlerController : IErrorHandlerController
    {
        private ITextFileManager _textFileManager;
        private IEmailComponent _emailComponent;
        private IHelpSearchNavigator _helpNavigator;
        private Framework.Exception.GeneralException _generalException;

        public GeneralErrorHandlerController(ITextFileManager textFileManager, IEmailComponent emailComponent, IHelpSearchNavigator helpNavigator)
        {
            _textFileManager = textFileManager;
            _emailComponent = emailComponent;
            _helpNavigator = helpNavigator;
            // Email on close starts enabled with this constructor; the parameterless one leaves it
            // false and every service null.
            SendEmailOnClose = true;
        }

        public GeneralErrorHandlerController() { }

        public void ViewErrorDetails()
        {
            // An exception with an empty or null message has no details to open, so nothing
            // happens.
            if (String.IsNullOrEmpty(_generalException.Message))
            {
                return;
            }
            _textFileManager.CreateAndOpen(_generalException);
        }

        public IEmailComponent EmailComponent { get; set; }

        public bool SendEmailOnClose { get; set; }

        public void CloseErrorView()
        {
            if (SendEmailOnClose)
            {
                _emailComponent.SendEmail(new ErrorEmail(_generalException));
            }
        }

        public void SetGeneralException(VALNEVIK.Huxley.UI.Framework.Exception.GeneralException generalException)
        {
            _generalException = generalException;
        }

        public void SearchHelpSupportPage()
        {
            _helpNavigator.SearchHelpAndSupportNotes(_generalException);
        }
    }
}
