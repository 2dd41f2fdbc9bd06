namespace VALNEVIK.Huxley.UI.Utilities
{
    using System.Diagnostics;
    using VALNEVIK.Huxley.Utilities.Win32;

    /// <summary>
    /// Provides access to the collaboration help portal.
    /// </summary>
    public class CollabHelper
    {
        /// <summary>
        /// Starts a collaboration help portal session to a given URL.
        /// </summary>
        /// <param name="uri">The URL to start the portal at.</param>
        /// <returns>A system process instance representing the handle to the portal process.</returns>
        public static Process LaunchWebsite(string uri)
        {
            // Returns whatever process handle the wrapper produces for the URL.
            return Win32Wrapper.LaunchWebBrowser(uri);
        }
    }
}
