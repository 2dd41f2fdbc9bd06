/*
 * Shows the modal error dialog for a GeneralException. One controller, built in the static
 * constructor, is shared by every dialog, and each call loads the new exception into it first.
 */
using System.Windows.Forms;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public static class GeneralExceptionHandler
    {
        private static IEmailComponent _emailComponent;
        private static ITextFileManager _notepadLauncher;
        private static IErrorHandlerController _controller;
        private static IHelpSearchNavigator _helpNavigator;

        static GeneralExceptionHandler()
        {
            _emailComponent = new EmailComponent();
            _notepadLauncher = new TextFileManager();
            _helpNavigator = new HelpSearchNavigator(new VALNEVIK.Huxley.Utilities.BrowserUtility());
            _controller = new GeneralErrorHandlerController(_notepadLauncher, _emailComponent, _helpNavigator);
        }

        public static void ShowDialog(GeneralException generalException, bool hasDefaultEmailAddress, bool shouldDisableEmailing)
        {
            _controller.SetGeneralException(generalException);
            var generalExceptionForm = new GeneralErrorForm();
            generalExceptionForm.SetController(_controller);

            // The send-details option is hidden when there is no default email address or when
            // emailing is disabled. Both operands are plain bools, so the non-short-circuit |
            // gives the same result as ||.
            if (!hasDefaultEmailAddress | shouldDisableEmailing)
            {
                generalExceptionForm.HideSendEmail();
            }

            generalExceptionForm.ShowDialog();
            generalExceptionForm.Dispose();
        }
    }
}
