/*
 * Carries one browser run: the URL to open, the URL that ends it, a timeout defaulting to five
 * minutes and a display mode.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser
{
    public class BrowserOptions
    {
        public string StartUrl { get; }
        public string EndUrl { get; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);
        public DisplayMode DisplayMode { get; set; }

        public BrowserOptions(string startUrl, string endUrl)
        {
            StartUrl = startUrl;
            EndUrl = endUrl;
        }
    }
}
