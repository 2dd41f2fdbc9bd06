namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class BrowserPageResult
    {
        public BrowserPageResultType PageResult { get; private set; }
        public string PageMessage { get; private set; }
        public string StatusCode { get; private set; } 

        /// <summary>
        /// Holds the outcome kind, the page's message and a status code. BrowserForm fills the code
        /// only for Error results and leaves it null for Ok and Cancel.
        /// </summary>
        public BrowserPageResult(BrowserPageResultType pageResult, string pageMessage, string code)
        {
            PageResult = pageResult;
            PageMessage = pageMessage;
            StatusCode = code;
        }
    }
}
