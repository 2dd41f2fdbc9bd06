/*
 * Controller for an error view that takes the exception, shows its details, searches help, closes
 * the view and holds an email-on-close flag.
 */
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface IErrorHandlerController
    {
        void ViewErrorDetails();

        bool SendEmailOnClose { get; set; }

        void CloseErrorView();

        void SetGeneralException(GeneralException generalException);

        void SearchHelpSupportPage();
    }
}
