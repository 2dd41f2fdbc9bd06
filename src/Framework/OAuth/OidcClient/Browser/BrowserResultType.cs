/*
 * Outcome of invoking a browser: success, HTTP error, user cancel, timeout or unknown error.
 */
namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser
{
    public enum BrowserResultType
    {
        Success,
        HttpError,
        UserCancel,
        Timeout,
        UnknownError
    }
}
