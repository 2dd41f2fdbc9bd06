/*
 * Decides which windows offer an in-app help panel and opens the help page with the serial number
 * and company file GUID attached. RegisterContext must run first: it fills static fields shared by
 * every instance, namely the serial, the file id, the feature flag, the version-specific base URL
 * and the browser choice. IsVisible, BuildQueryStrings and Launch then read those fields. Launch
 * opens the URL either in the default browser or through the injected launcher, and turns any
 * failure into a false result.
 */
using System;
using VALNEVIK.Huxley.Context;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System.Configuration;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using Exception = System.Exception;
    public class NanorepHelper
    {
        private bool IsCommandCentreVisible(WindowID winId, int context)
        {
            // Only context ids 1 and 7 of this window qualify.
            return winId == WindowID.Payroll___Commands && (context == 1 || context == 7);
        }

        private bool IsCardVisible(WindowID winId, int context)
        {
            return winId == WindowID.CardLookup && context == 5;
        }

        private bool IsProcessPaymentSummaryVisible(WindowID winId, int contextId)
        {
            // The range is inclusive: ids 0 through 8 qualify, while -1 or 9 do not.
            return winId == WindowID.CardSensitiveRpt && contextId >= 0 && contextId <= 8;
        }

        private bool IsPaySuperVisible(WindowID winId, int contextId)
        {
            // contextId is not consulted, so these three windows qualify for every context.
            switch (winId)
            {
                case WindowID.Payroll___Pay_Control:
                case WindowID.InfoSuperTransaction:
                    return true;
            }

            return winId == WindowID.Pay_Info;
        }

        private bool IsProcessPayrollAssistanceVisible(WindowID winId, int contextId)
        {
            return winId == WindowID.Payroll___Pay_Ctl_Info && (contextId == 0 || contextId == 1 || contextId == 3 || contextId == 4 || contextId == 5);
        }

        /// <summary>
        /// The {0} placeholder is filled with the major version by RegisterContext. Because the
        /// field is static, the result is shared by all helpers.
        /// </summary>
        private static string _baseUrl = ConfigurationManager.AppSettings["NanorepUrl"] ?? "https://help.example/ar{0}/";
        private static bool _nanoRepIntegrationEnabled;
        private static string _serialNumber;
        private static string _cfId;
        private static ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly INanorepLauncher _launcher;
        /// <summary>
        /// Stays null until RegisterContext sees a complete context. Launch treats null the same as
        /// false.
        /// </summary>
        private static bool? _useBrowser;

        public bool NanorepFeatureOn
        {
            get
            {
                return _nanoRepIntegrationEnabled;
            }
            internal set
            {
                _nanoRepIntegrationEnabled = value;
            }
        }

        public NanorepHelper(INanorepLauncher launcher, ILogger logger)
        {
            _launcher = launcher;
            _logger = logger;
        }

        public NanorepHelper() : this(new NanorepLauncher(_logger), _logger)
        {
            
        }

        public string BuildQueryStrings(string pageId, bool isNanorep)
        {
            // Only the literal ".htm" is removed, wherever it occurs. For pageId "Pay.htm" with
            // isNanorep true, the result starts "?ID=Pay&nanorep=True", because a bool renders as
            // "True". A serial or file id that was never registered renders as empty text, and a
            // null pageId throws here.
            return string.Format("?ID={0}&nanorep={1}&serialnumber={2}&CFID={3}", pageId.Replace(".htm", ""), isNanorep, _serialNumber, _cfId);
        }

        public bool Launch(string pageId)
        {
            try
            {
                // Any exception from building or opening the URL, including one from a null
                // pageId, is logged and reported as false instead of propagating.
                var url = _baseUrl + BuildQueryStrings(pageId, true);

                if (_useBrowser.HasValue && _useBrowser.Value)
                {
                    new BrowserUtility().LaunchWebBrowser(url);
                }
                else
                {
                    _launcher.Launch(url);
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.ErrorException("Error when opening nanorep", ex);
                return false;
            }
        }

        public bool IsVisible(WindowID id, int context)
        {
            // Requires both the feature flag set by RegisterContext and a supported window, so
            // before registration this is false for every window.
            return _nanoRepIntegrationEnabled && IsSupportedNanorep(id, context);
        }

        public bool IsSupportedNanorep(WindowID id, int contextId)
        {
            return id == WindowID.SyncAssistant
                   || id == WindowID.StartupLite
                   || id == WindowID.MainControl
                   || id == WindowID.LaunchScreen
                   || (id == WindowID.Begin && contextId == (int)InfoProperties.SyncCompanyFile)
                   || IsProcessPayrollAssistanceVisible(id, contextId)
                   || IsPaySuperVisible(id, contextId)
                   || IsProcessPaymentSummaryVisible(id, contextId)
                   || IsCommandCentreVisible(id, contextId)
                   || IsCardVisible(id, contextId);
        }

        public void RegisterContext(IController controller)
        {
            // If any link in this chain is null, all static state is left untouched.
            if (controller != null && controller.Context != null && controller.Context.License != null && controller.Context.CompanyLicence != null)
            {
                _serialNumber = controller.Context.License.SerialNumber;
                _cfId = controller.Context.CompanyLicence.DataFileGuid.ToString();
                _nanoRepIntegrationEnabled = controller.Context.FeatureIsEnabled(Features.NanoRepIntegration);
                if (!string.IsNullOrEmpty(_baseUrl))
                {
                    // This fallback is used when the context carries no version, which gives major
                    // 2016 for the placeholder.
                    var version = new Version(2016, 0);

                    if (controller.Context.Version != null)
                    {
                        version = controller.Context.Version;
                    }

                    _baseUrl = string.Format(_baseUrl, version.Major);
                }

                var useBrowserSetting = controller.Context.GetFeatureSetting(Features.NanoRepIntegration, "useBrowser");
                if (useBrowserSetting!=null)
                {
                    bool useBrowser;
                    // A failed parse leaves useBrowser false, so only a setting whose text parses
                    // as true (any letter case) selects the external browser.
                    bool.TryParse(useBrowserSetting.ToString(), out useBrowser);
                    _useBrowser = useBrowser;
                }
                else
                {
                    _useBrowser = false;
                }
            }
        }
    }
}
