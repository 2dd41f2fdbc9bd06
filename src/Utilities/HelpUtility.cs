/*
 * Opens in-product help through Windows Forms Help.ShowHelp. It turns window and help ids into
 * page names, picks local or online help from the user's preference, and records a telemetry
 * event. InitializeHelpUtility captures the version, region, serial number, preference, context,
 * browser utility and tracker into static fields that every method reads. ResetHelpUtility clears
 * most of them. Id-based launches go to Nanorep when the helper allows it; otherwise DisplayHelp
 * tries the local Help folder and asks through HelpFileNotFoundAlert before falling back online.
 * Online URLs take a region host, the major version and a utm fragment.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Web;
using AR.Common.oAuth;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Cryptography;
using VALNEVIK.Huxley.Utilities.Context;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.Utilities.OAuth;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class HelpUtility
    {
        /// <summary>
        /// A version of 0.0 means "not set". InitializeHelpUtility takes the context's version only
        /// while it is still 0.0, so the first context's version stays until ResetHelpUtility.
        /// </summary>
        private static Version _version = new Version(0, 0);
        private const string WelcomePage = "welcome";
        private const string SearchInHelpPage = "searchhelp";
        private const string ConfluenceHelpSearchUrl = "http://help.vendor.example/wiki/dosearchsite.action";
        
        private const string UtmSource = "AccountRight";
        private const string UtmMedium = "InProductHelp";

        /// <summary>
        /// _context and _telemetryTracker are assigned together in InitializeHelpUtility, so Track,
        /// which returns early on a null context, always has a tracker.
        /// </summary>
        private static bool _useInternetHelp;
        private static ComplianceRegion _complianceRegion;
        private static IUIContext _context;
        private static string _serialNumber = string.Empty;
        private static IBrowserUtility _browserUtility;
        private static ITelemetryTracker _telemetryTracker;

        public static void InitializeHelpUtility(IUIContext context, IBrowserUtility browserUtility = null, ITelemetryTracker telemetryTracker = null)
        {
            // These are the values used for a null context: internet help on, region None (which
            // later selects the AU host) and an empty version for the tracker.
            bool useInternetHelp = true;
            ComplianceRegion complianceRegion = ComplianceRegion.None;
            string huxleyVersion = string.Empty;

            if (context != null)
            {
                if (_version == new Version(0, 0)) _version = context.Version;

                complianceRegion = context.ProductProfile.ComplianceRegion;

                // The preference is read only when a user is signed in; otherwise internet help
                // stays on.
                if (context.CurrentUser != null)
                    useInternetHelp = context.UserPreferences.UseInternetHelp;

                if (context.CompanyLicence != null)
                    _serialNumber = context.CompanyLicence.SerialNumber;
                else
                    _serialNumber = string.Empty;

                huxleyVersion = context.CloudContext.HuxleyVersion;
            }

            _useInternetHelp = useInternetHelp;
            _complianceRegion = complianceRegion;
            _context = context;
            // Supplied browser utility and tracker take precedence; otherwise default
            // implementations are created.
            _browserUtility = browserUtility ?? new BrowserUtility();
            // Any non-boolean value in the IsTelemetryEnabled setting leaves telemetry off.
            _telemetryTracker = telemetryTracker ?? new TelemetryTracker(huxleyVersion, Boolean.TryParse(ConfigurationHelper.Instance.GetAppSetting<string>("IsTelemetryEnabled", "false"), out var isTelemetryEnabled) && isTelemetryEnabled);
        }

        /// <summary>
        /// Leaves the serial number, browser utility and tracker as they were. Resetting the
        /// version lets the next InitializeHelpUtility take a new one.
        /// </summary>
        public static void ResetHelpUtility()
        {
            _useInternetHelp = true;
            _complianceRegion = ComplianceRegion.None;
            _context = null;
            _version = new Version(0, 0);
        }

        /// <summary>
        /// Example: a window id of 4, context 3 and offset 7 give (4+1)*10000 = 50000, plus 300,
        /// plus 7, which is 50307. Zero or negative context and offset add nothing. Results stay
        /// distinct only while both are below 100.
        /// </summary>
        public static int ConvertWindowInfoToInt(WindowID windowId, Int32 helpContext, Int32 helpWindowOffsetId)
        {
            Int32 id = (Int32)windowId + 1;

            id *= 10000;

            if (helpContext > 0)
                id += helpContext * 100;

            if (helpWindowOffsetId > 0)
                id += helpWindowOffsetId;

            return id;
        }

        /// <summary>
        /// Will launch the help file close to the point of use for the currently active application window
        /// </summary>
        /// <param name="helpId">Help window ID</param>
        /// <param name="helpContext">Help context topic.</param>
        /// <param name="helpWindowOffsetId">Help window offset ID.</param>
        /// <param name="control">Which control to launch the help from</param>
        public static void LaunchHelp(WindowID helpId, Int32 helpContext, Int32 helpWindowOffsetId, Control control)
        {
            // Yields a name such as "50307c.htm".
            string id = GenerateFileNameFromHelpIds(helpId, helpContext, helpWindowOffsetId);

            //Check if nanarep to be displayed
            var nanorepHelper = new NanorepHelper();
            // Nanorep is used only when both checks pass for this window and context.
            if (nanorepHelper.IsVisible(helpId, helpContext) && nanorepHelper.IsSupportedNanorep(helpId, helpContext))
            {
                bool displayedNanorep = nanorepHelper.Launch(id);

                // If cannot load Nanorep settings then use internet help
                if (!displayedNanorep)
                {
                    // On failure, the feature is switched off in the context (when initialized)
                    // and on the helper. The page then opens with no utm fragment.
                    _context?.DisableFeature(Features.NanoRepIntegration);
                    nanorepHelper.NanorepFeatureOn = false;
                    DisplayHelp(id, control, null);
                }
            }
            else
            {
                // Only this path adds the utm fragment and the idam and serial details.
                string queryString = BuildAdditionalInfoString(id, IdamClient.Instance);
                DisplayHelp(id, control, queryString);
            }
        }

        /// <summary>
        /// Example: pageId "50307c.htm", no idam user and a serial number give
        /// "#utm_source=…&amp;utm_medium=…&amp;utm_campaign=50307c&amp;sid=&lt;hash&gt;". The
        /// serial number is sent only as a SHA-256 hex hash. An OAuthException just leaves idam_ID
        /// out, and idam_ID always comes before sid.
        /// </summary>
        public static string BuildAdditionalInfoString(string pageId, IIdamClient idamClient)
        {
            string sid = string.Empty, idamId = string.Empty;
            if (!string.IsNullOrWhiteSpace(_serialNumber))
                sid = string.Format("&sid={0}", CryptographyHelper.GenerateSHA256HashedTextAsHexadecimal(_serialNumber));

            try
            {
                var info = idamClient.GetTokenInfo() as IdamTokenInfo;
                if (info != null && info.UserId != string.Empty)
                    idamId = string.Format("&idam_ID={0}", info.UserId);
            }
            catch (OAuthException)
            {
                
            }

            // The parts form a URL fragment starting with '#', not a query.
            return string.Format("#utm_source={0}&utm_medium={1}&utm_campaign={2}{3}{4}", UtmSource, UtmMedium, pageId.Replace(".htm", ""), idamId, sid);
        }

        public static string GenerateFileNameFromHelpIds(WindowID helpId, int helpContextId, int helpWindowOffsetId)
        {
            int id = ConvertWindowInfoToInt(helpId, helpContextId, helpWindowOffsetId);
            return id + "c.htm";
        }

        /// <summary>
        /// Will generate a full URL path from the Filename appending the online help domain
        /// </summary>
        public static string GenerateOnlineHelpUrlFromFilename(string fileName)
        {
            // NZ selects its own host; every other region, None included, uses the AU host.
            // Example: major version 5 and "welcome.htm" give ".../ar5/welcome.htm". Before
            // initialization the major is 0, giving "/ar0/".
            string path;
            if (_complianceRegion == ComplianceRegion.NZ)
                path = "http://help.nz.vendor.example";
            else
                path = "https://help.au.vendor.example";

            path = path + String.Format("/ar{0}/{1}", _version.Major, fileName);

            return path;
        }

        public static string GenerateSearchHelpUrlWithQuery(string query, string source)
        {
            // HttpUtility's collection URL-encodes each value. The version is written in full,
            // e.g. "5.2", not only the major number.
            var builder = new UriBuilder(ConfluenceHelpSearchUrl);
            var queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString["where"] = "ar";
            queryString["version"] = _version.ToString();
            queryString["source"] = source;
            queryString["queryString"] = query;
            builder.Query = queryString.ToString();

            return builder.ToString();
        }

        public static void LaunchDefaultHelp(Control control)
        {
            // "welcome" becomes "welcome.htm" in LaunchHelp.
            LaunchHelp(WelcomePage, control);
        }

        public static void LaunchSearchWithQueryInTheHelp(string query, string source, Control control)
        {
            // Opens the search URL directly, with no local-help check and no tracking.
            Help.ShowHelp(control, GenerateSearchHelpUrlWithQuery(query, source));
        }

        public static void LaunchSearchInTheHelp(Control control)
        {
            LaunchHelp(SearchInHelpPage, control);
        }

        public static void ShowHelp(String helpName)
        {
            LaunchHelp(helpName, null);
        }

        /// <summary>
        /// A null name is ignored. The extension check ignores case, so "PAGE.HTM" is kept as is
        /// rather than given a second extension.
        /// </summary>
        public static void LaunchHelp(string helpName, Control control)
        {
            if (helpName == null) return;
            if (!helpName.ToLower().EndsWith(".htm")) helpName += ".htm";
            string queryString = BuildAdditionalInfoString(helpName, IdamClient.Instance);
            DisplayHelp(helpName, control, queryString);
        }

        /// <summary>
        /// Does nothing before initialization. It records the control's type name, the parent's
        /// text with '&amp;' mnemonic markers removed, the default browser and its version, and the
        /// page name without ".htm".
        /// </summary>
        internal static void Track(string fileName, Control control)
        {
            if (_context == null) return;

            var lastFocussedControl = string.Empty;
            var parentControlText = string.Empty;
            var browser = string.Empty;
            var browserVersion = string.Empty;

            if (control != null)
            {
                lastFocussedControl = control.GetType().ToString();

                var parentControl = control.Parent;
                if (parentControl != null)
                    parentControlText = parentControl.Text.Replace("&", string.Empty);
            }

            if (_browserUtility != null)
            {
                var webBrowser = _browserUtility.GetDefaultWebBrowser();
                browser = webBrowser.BrowserApplication.ToString();
                browserVersion = webBrowser.Version;
            }

            _telemetryTracker.TrackHelpLaunch(fileName.Replace(".htm", ""), lastFocussedControl, parentControlText, browser, browserVersion);
        }

        /// <summary>
        /// The local path is &lt;assembly folder&gt;\Help\&lt;fileName&gt;. If that file is missing
        /// the user is asked. No returns without tracking or showing anything. Yes forces online
        /// help for this call and reloads the stored preference, so the switch persists only if the
        /// dialog saved it; otherwise the next call asks again.
        /// </summary>
        private static void DisplayHelp(string fileName, Control control, string queryString)
        {
            var helpProvider = new HelpProvider();
            if (control != null)
                helpProvider.SetHelpNavigator(control, HelpNavigator.TableOfContents);

            // A local copy, so a Yes answer changes only this call unless the preference is
            // reloaded below.
            bool useInternetHelp = _useInternetHelp;

            if (!useInternetHelp)
            {
                string path = DirectoryUtils.GetPathFromUri(Assembly.GetExecutingAssembly().CodeBase);
                string codeBase = System.IO.Path.GetDirectoryName(path);
                string localHelp = System.IO.Path.Combine(codeBase, @"Help\");

                helpProvider.HelpNamespace = System.IO.Path.Combine(localHelp, fileName);

                if (!System.IO.File.Exists(helpProvider.HelpNamespace))
                {
                    DialogResult prompt = HelpFileNotFoundAlert.Show(_context);

                    if (prompt == DialogResult.No) return;
                    useInternetHelp = true;

                    // Re-capture the help context based on the update user preference
                    if (_context != null && _context.CurrentUser != null)
                        _useInternetHelp = _context.UserPreferences.UseInternetHelp;
                }
            }

            if (useInternetHelp)
            {
                helpProvider.HelpNamespace = GenerateOnlineHelpUrlFromFilename(fileName);
                // A null or empty query string, as on the Nanorep fallback, adds nothing to the
                // URL.
                if (!string.IsNullOrEmpty(queryString)) helpProvider.HelpNamespace += queryString;
            }

            // Tracking runs only after the help location is decided and the user has not declined.
            Track(fileName, control);

            Help.ShowHelp(control, helpProvider.HelpNamespace);
        }

        /// <summary>
        /// Always online, with no local-help check and no tracking. The query holds only where=ar
        /// and the given source, URL-encoded.
        /// </summary>
        public static void LaunchHelpWithSource(WindowID helpId, Int32 helpContext, Int32 helpWindowOffsetId, Control control, string source)
        {
            var fileName = GenerateFileNameFromHelpIds(helpId, helpContext, helpWindowOffsetId);
            string helpNamespace = GenerateOnlineHelpUrlFromFilename(fileName);

            var builder = new UriBuilder(helpNamespace);

            var queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString["where"] = "ar";
            queryString["source"] = source;

            builder.Query = queryString.ToString();

            Help.ShowHelp(control, builder.ToString());
        }

        public static void LaunchVideos(Control control)
        {
            // A fixed per-region address, with NZ on its own host and all other regions on AU,
            // recorded in telemetry as "showme".
            string helpNamespace = _complianceRegion == ComplianceRegion.NZ ? "http://help.nz.vendor.example/showme" : "https://help.au.vendor.example/showme";

            Track("showme", control);

            Help.ShowHelp(control, helpNamespace);
        }

        public static void LaunchTraining(Control control)
        {
            // Chosen per region like the videos page, with NZ on its own host and all other
            // regions on AU, and recorded as "training".
            string helpNamespace = _complianceRegion == ComplianceRegion.NZ ? "http://nz.vendor.example/training" : "http://au.vendor.example/training";

            Track("training", control);

            Help.ShowHelp(control, helpNamespace);
        }
    }
}
