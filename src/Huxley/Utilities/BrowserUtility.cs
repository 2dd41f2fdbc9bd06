/*
 * Opens URLs in a web browser and reports the user's default http browser and its version from the
 * Windows registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using VALNEVIK.Huxley.Utilities.Win32;

namespace VALNEVIK.Huxley.Utilities
{
    public class BrowserUtility : IBrowserUtility
    {
        public void LaunchWebBrowser(string url)
        {
            Win32Wrapper.LaunchWebBrowser(url);
        }

        /// <summary>
        /// The user's default browser for http links (Windows' UserChoice) and the file version of
        /// its program; Unknown and "" when the registry does not say.
        /// </summary>
        public WebBrowserInfo GetDefaultWebBrowser()
        {
            var progId = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId", null) as string ?? "";
            var command = Registry.GetValue(@"HKEY_CLASSES_ROOT\" + progId + @"\shell\open\command", null, null) as string ?? "";
            // A quoted command gives the quoted path, e.g. "C:\b\x.exe" --url %1 with quotes
            // around the path gives C:\b\x.exe; an unquoted one gives the text before the first
            // space.
            var exe = command.StartsWith("\"") ? command.Split('"')[1] : command.Split(' ')[0];
            // ProgIds starting with IE. map to InternetExplorer, and those starting with MSEdge or
            // AppX map to Edge; any other ProgId is matched as it stands.
            var name = progId.StartsWith("IE.") ? nameof(BrowserApplication.InternetExplorer) : progId.StartsWith("MSEdge") || progId.StartsWith("AppX") ? nameof(BrowserApplication.Edge) : progId;
            // Takes the first enum member whose name appears in the name, ignoring case; when none
            // matches, the result is the enum's zero value.
            var application = Enum.GetValues(typeof(BrowserApplication)).Cast<BrowserApplication>()
                .FirstOrDefault(b => name.IndexOf(b.ToString(), StringComparison.OrdinalIgnoreCase) >= 0);
            // Version is empty when the program file is missing or has no file version.
            return new WebBrowserInfo
            {
                BrowserApplication = application,
                Version = File.Exists(exe) ? FileVersionInfo.GetVersionInfo(exe).FileVersion ?? "" : ""
            };
        }
    }
}
