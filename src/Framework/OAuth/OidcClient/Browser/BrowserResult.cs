/*
 * Outcome of a browser run: its result type and the final response URL.
 */
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser
{
    public class BrowserResult : Result
    {
        public BrowserResultType ResultType { get; set; }
        public string Response { get; set; }
    }
}
