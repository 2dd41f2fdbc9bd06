namespace VALNEVIK.Huxley.Utilities
{
    public interface IBrowserUtility
    {
        void LaunchWebBrowser(string url);

        WebBrowserInfo GetDefaultWebBrowser();
    }

    public enum BrowserApplication
    {
        Unknown,
        InternetExplorer,
        Edge,
        Chrome,
        Firefox,
        Opera,
        Safari
    }

    public class WebBrowserInfo
    {
        public BrowserApplication BrowserApplication { get; set; }

        public string Version { get; set; }
    }
}
