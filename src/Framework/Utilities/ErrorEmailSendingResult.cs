/*
 * Outcome of the error-email prompt: Send is 0 and Cancel is 1.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public enum ErrorEmailSendingResult
    {
        Send,
        Cancel
    }
}
