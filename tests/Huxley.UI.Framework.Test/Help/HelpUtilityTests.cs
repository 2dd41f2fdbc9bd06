using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using AR.Common.oAuth;
using Moq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.OAuth;
using VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.OAuth;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Help
{
    /// <summary>
    /// Help.ShowHelp runs $MONO_HELP_VIEWER with the URL under Mono: a script here records it.
    /// </summary>
    public class HelpUtilityTests : IDisposable
    {
        /// <summary>
        /// The private UtmSource value is read by reflection, so the expected URLs follow whatever
        /// it holds.
        /// </summary>
        private static readonly string UtmSource = (string)typeof(HelpUtility).GetField("UtmSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// The previous viewer setting is kept so Dispose can put it back.
        /// </summary>
        private readonly string _viewer = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
        private readonly Lazy<IIdamClient> _idamFactory;
        private readonly Mock<IIdamClient> _idam = new Mock<IIdamClient>();
        private readonly Mock<ITelemetryTracker> _tracker = new Mock<ITelemetryTracker>();
        /// <summary>
        /// Members that are not set up return mocks instead of null.
        /// </summary>
        private readonly Mock<IUIContext> _context = new Mock<IUIContext> { DefaultValue = DefaultValue.Mock };
        private readonly Mock<IUserPreferences> _preferences = new Mock<IUserPreferences>();

        public HelpUtilityTests()
        {
            var script = Path.Combine(_folder, "viewer.sh");
            // The script writes url.tmp and then renames it to url, so once url exists it is
            // complete and LaunchedUrl never reads half a URL.
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s' \"$1\" > \"" + Path.Combine(_folder, "url.tmp") + "\"\nmv \"" + Path.Combine(_folder, "url.tmp") + "\" \"" + Path.Combine(_folder, "url") + "\"\n");
            // Without the execute bit the viewer script cannot be run.
            Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", script);
            // IDAM calls go to the mock, and the previous factory is kept for Dispose.
            _idamFactory = SwapIdamClient(new Lazy<IIdamClient>(() => _idam.Object));

            _preferences.SetupProperty(p => p.UseInternetHelp, true);
            _context.Setup(c => c.Version).Returns(new Version(2019, 2));
            _context.Setup(c => c.ProductProfile.ComplianceRegion).Returns(ComplianceRegion.NZ);
            _context.Setup(c => c.CurrentUser.Id).Returns(7);
            // The lambda returns the current preferences object on every call.
            _context.Setup(c => c.UserPreferences).Returns(() => _preferences.Object);
            _context.Setup(c => c.CompanyLicence.SerialNumber).Returns("612345678901");
        }

        public void Dispose()
        {
            // HelpUtility holds its state statically, so it is reset for the next test to
            // initialize afresh.
            HelpUtility.ResetHelpUtility();
            SwapIdamClient(_idamFactory);
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", _viewer);
            Directory.Delete(_folder, true);
        }

        // Mono runs the test module's initializer (the PresentationFramework stand-in) lazily, and
        // compiling a method that touches AuthClient reads the library's attributes: kept apart.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Lazy<IIdamClient> SwapIdamClient(Lazy<IIdamClient> factory)
        {
            var previous = AuthClient.Factory;
            AuthClient.Factory = factory;
            return previous;
        }

        private void Initialize()
        {
            var browser = new Mock<IBrowserUtility>();
            browser.Setup(b => b.GetDefaultWebBrowser()).Returns(new WebBrowserInfo { BrowserApplication = BrowserApplication.Chrome, Version = "120" });
            HelpUtility.InitializeHelpUtility(_context.Object, browser.Object, _tracker.Object);
        }

        private string LaunchedUrl()
        {
            var file = Path.Combine(_folder, "url");
            // This waits at most 250 × 20 ms = 5 s; ReadAllText then throws if no viewer ever ran.
            for (var i = 0; i < 250 && !File.Exists(file); i++)
            {
                Thread.Sleep(20);
            }
            return File.ReadAllText(file);
        }

        [Fact]
        public void LaunchHelp_ByWindowOpensRegionalOnlineHelpTaggedWithUserAndHashedSerial()
        {
            _idam.Setup(i => i.GetTokenInfo()).Returns(new IdamTokenInfo(null, "u-42", false));
            Initialize();

            HelpUtility.LaunchHelp(WindowID.CardLookup, 3, 2, null);

            // SHA-256 of "612345678901", lower-case hex.
            Assert.Equal("http://help.nz.vendor.example/ar2019/20302c.htm#utm_source=" + UtmSource + "&utm_medium=InProductHelp&utm_campaign=20302c&idam_ID=u-42" +
                "&sid=" + Sha256Hex("612345678901"), LaunchedUrl());
            // The browser name and version come from the mocked default browser.
            _tracker.Verify(t => t.TrackHelpLaunch("20302c", "", "", "Chrome", "120"));
        }

        [Fact]
        public void LaunchSearch_OpensTheSearchPageForTheQuery()
        {
            Initialize();

            HelpUtility.LaunchSearchWithQueryInTheHelp("bank feeds", "HelpMenu", null);

            var url = new Uri(LaunchedUrl());
            Assert.Equal("http://help.vendor.example/wiki/dosearchsite.action", url.GetLeftPart(UriPartial.Path));
            var query = HttpUtility.ParseQueryString(url.Query);
            // The version "2019.2" comes from the context's Version.
            Assert.Equal(new[] { "ar", "2019.2", "HelpMenu", "bank feeds" }, new[] { query["where"], query["version"], query["source"], query["queryString"] });
        }

        [Fact]
        public void LocalHelpMissing_YesSavesOnlineHelpForTheUserAndOpensIt()
        {
            // The token fetch fails, so the expected URL below has no idam_ID.
            _idam.Setup(i => i.GetTokenInfo()).Throws(new OAuthException(OAuthErrorCode.SessionTimeout, "expired"));
            _preferences.Object.UseInternetHelp = false;
            // The service returns its own preferences object, and its SetPreferences callback
            // copies the flag into the context's preferences.
            var saved = new Mock<IUserPreferences>().SetupProperty(p => p.UseInternetHelp, false);
            var service = new Mock<IUserPreferencesService>();
            service.Setup(s => s.GetPreferences(7)).Returns(saved.Object);
            service.Setup(s => s.SetPreferences(saved.Object)).Callback(() => _preferences.Object.UseInternetHelp = saved.Object.UseInternetHelp);
            _context.Setup(c => c.CreateService<IUserPreferencesService>(false)).Returns(service.Object);
            _context.Setup(c => c.ProductProfile.ComplianceRegion).Returns(ComplianceRegion.AU);
            Initialize();
            // The handler is registered before LaunchHelp because the alert is modal.
            DialogDriver.WhenShown<HelpFileNotFoundAlert>(f => DialogDriver.Click(f, "Yes"));

            HelpUtility.LaunchHelp("welcome", null);

            service.Verify(s => s.SetPreferences(It.Is<IUserPreferences>(p => p.UseInternetHelp)));
            // The cache is cleared so the saved preference is read again.
            _context.Verify(c => c.ClearCache(SetType.Local));
            Assert.Equal("https://help.au.vendor.example/ar2019/welcome.htm#utm_source=" + UtmSource + "&utm_medium=InProductHelp&utm_campaign=welcome&sid=" + Sha256Hex("612345678901"), LaunchedUrl());
        }

        [Fact]
        public void LocalHelpMissing_NoCancelsTheRequest()
        {
            _preferences.Object.UseInternetHelp = false;
            Initialize();
            DialogDriver.WhenShown<HelpFileNotFoundAlert>(f => DialogDriver.Click(f, "No"));

            HelpUtility.LaunchHelp(WindowID.CardLookup, 0, 0, null);

            // Answering No must launch nothing and must leave the saved preferences untouched.
            _tracker.Verify(t => t.TrackHelpLaunch(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>()), Times.Never());
            _context.Verify(c => c.CreateService<IUserPreferencesService>(It.IsAny<bool>()), Times.Never());
        }

        private static string Sha256Hex(string text)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                // This gives lower-case hex with no separators.
                return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
