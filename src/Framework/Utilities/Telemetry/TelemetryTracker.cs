/*
 * Sends product usage events and attributes to a telemetry service obtained from the Hubble SDK.
 * Every public method returns at once when telemetry is disabled. Otherwise it fetches the service
 * through GetHubbleService, which creates, initialises and caches it on the first call and returns
 * the same instance afterwards. Track methods pack their values into a TrackableMetricsCollection
 * and send either a Trackable (feature, reference, metrics) or, when there are no values, a
 * TrackableFeature. Other methods set the identity token, session id or company file attributes on
 * the service. The client id is static, so all trackers share it and each internal constructor
 * overwrites it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using VALNEVIK.Hubble.SDK.Factories;
using VALNEVIK.Hubble.SDK.Models;
using VALNEVIK.Hubble.SDK.Services;
using VALNEVIK.Huxley.Context;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using VALNEVIK.Huxley.UI.Framework.Properties;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry
{
    using Exception = System.Exception;
    using Attributes = VALNEVIK.Hubble.SDK.Models.Attributes;
    public class TelemetryTracker : ITelemetryTracker
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created lazily unless injected. Once it is set, the settings and factory are no longer
        /// consulted.
        /// </summary>
        private IHubbleService _hubbleService;
        /// <summary>
        /// Static field. The internal constructors set it, and it is replaced by a generated id on
        /// first service creation when empty. It persists across instances, and the public
        /// constructor leaves it as it was.
        /// </summary>
        private static string _clientId;
        private readonly string _fileVersion;
        private readonly string _huxleyVersion;
        private readonly bool _isTelemetryEnabled;
        private IHubbleFactory _hubbleFactory;

        public TelemetryTracker(string huxleyVersion, bool isTelemetryEnabled)
        {
            // The file version comes from the assembly that defines Application. Parsing it as a
            // Version throws if the text is missing or not a dotted number, so a malformed build
            // version stops construction.
            var fileVersion = FileVersionInfo.GetVersionInfo(typeof(Application).Assembly.Location);
            _fileVersion = new Version(fileVersion.FileVersion).ToString();
            _huxleyVersion = huxleyVersion;
            _isTelemetryEnabled = isTelemetryEnabled;
        }

        /// <summary>
        /// GetHubbleService returns an injected service as it is, so the settings are never read
        /// and Initialize is never called on this path. _fileVersion and _huxleyVersion stay null.
        /// </summary>
        internal TelemetryTracker(IHubbleService hubbleService, bool isTelemetryEnabled, string clientId = "")
        {
            _hubbleService = hubbleService;
            _isTelemetryEnabled = isTelemetryEnabled;
            _clientId = clientId;
        }

        /// <summary>
        /// The factory replaces one built from settings on the first service request. The version
        /// fields stay null and are passed as null into the configuration.
        /// </summary>
        internal TelemetryTracker(IHubbleFactory hubbleFactory, bool isTelemetryEnabled, string clientId = "")
        {
            _hubbleFactory = hubbleFactory;
            _isTelemetryEnabled = isTelemetryEnabled;
            _clientId = clientId;
        }

        private IHubbleService GetHubbleService()
        {
            if (_hubbleService != null)
            {
                return _hubbleService;
            }

            // Missing settings become empty strings, so a configuration can always be built.
            var hubbleAppId = Settings.Default.HubbleAppId ?? string.Empty;
            var hubbleApiDeveloperKey = Settings.Default.HubbleApiDeveloperKey ?? string.Empty;
            var hubbleEnvironmentId = Settings.Default.HubbleEnvironmentId ?? string.Empty;
            // A unique id is generated only when no client id was set (null or empty).
            _clientId = string.IsNullOrEmpty(_clientId) ? TrackingPropertyFactory.MakeUniqueId() : _clientId;
            var config = new HubbleConfiguration(hubbleAppId, hubbleApiDeveloperKey, hubbleEnvironmentId, _fileVersion, _huxleyVersion, _clientId);
            // An injected factory is kept, so the config built above only takes effect when no
            // factory was supplied.
            _hubbleFactory = _hubbleFactory ?? new HubbleFactory(config);

            _hubbleService = _hubbleFactory.GetHubbleService();

            try
            {
                // A failed initialisation is only logged at debug level. The uninitialised service
                // is still cached and returned, so later calls do not retry Initialize.
                _hubbleService.Initialize();
            }
            catch (Exception exception)
            {
                Logger.DebugException(exception.Message, exception);
            }
            return _hubbleService;
        }

        /// <summary>
        /// Sets the identity token.
        /// </summary>
        /// <param name="identityToken">The identity token.
        /// If Telemetry is Disabled or identity token is empty, method will not been executed.</param>
        public void SetIdentityToken(string identityToken)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            if (string.IsNullOrEmpty(identityToken))
            {
                return;
            }

            IHubbleService hubbleService = GetHubbleService();
            hubbleService.SetIdentityToken(identityToken);
        }

        public void TrackOpenCompanyFileEntryPoint(string entryPointValue)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // The entry point value is recorded as given; a null or empty value is not filtered
            // out here.
            var list = new TrackableMetricsCollection();
            list.Add(TrackableMetricKey.EntryPoint, entryPointValue);
            var hubbleService = GetHubbleService();
            // The metrics are copied to an array and filed under Startup with the OpenEntryPoint
            // reference.
            var featureTrackableMessage = new Trackable(TrackableMetricFeature.Startup, TrackableMetricReference.OpenEntryPoint, list.Collection.ToArray());
            hubbleService.Track(featureTrackableMessage);
        }

        public void TrackStartupLaunch()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var hubbleService = GetHubbleService();
            // A TrackableFeature carries only a feature and a reference, with no metrics attached.
            var launchTrackableMetricReference = new TrackableFeature(TrackableMetricFeature.Startup, TrackableMetricReference.Launch);
            hubbleService.Track(launchTrackableMetricReference);
        }

        public void SetCompanyFileAttributes(string cfid, string companyFileType, string region, string productType, string hashSerialNumber, string companyFileSessionId)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Seven metrics are sent. ProductFamily is a fixed value; the other six come straight
            // from the arguments without any checks.
            var metrics = new[]
            {
                new Metric(TrackableMetricKey.Cfid, cfid),
                new Metric(TrackableMetricKey.CompanyFileType, companyFileType),
                new Metric(TrackableMetricKey.Region, region),
                new Metric(TrackableMetricKey.Product, productType),
                new Metric(TrackableMetricKey.ProductFamily, TrackableMetricValue.ProductFamily),
                new Metric(TrackableMetricKey.SerialNumber, hashSerialNumber),
                new Metric(TrackableMetricKey.CompanyFileSessionId, companyFileSessionId)
            };

            // Attributes here is the SDK model type, aliased at the top of the file.
            var attribute = new Attributes(metrics);
            var hubbleService = GetHubbleService();
            hubbleService.SetAttributes(attribute);
        }

        public void SetApplicationSessionId(string sessionId)
        {
            if(!_isTelemetryEnabled)
            {
                return;
            }

            var hubbleService = GetHubbleService();            
            // The session id is forwarded without a null or empty check, unlike the identity
            // token.
            hubbleService.SetSessionId(sessionId);
        }

        public void TrackOpenCompanyFile()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var hubbleService = GetHubbleService();
            var openCompanyFileReference = new TrackableFeature(TrackableMetricFeature.Startup, TrackableMetricReference.OpenSuccess);
            hubbleService.Track(openCompanyFileReference);
        }

        public void TrackHelpLaunch(string helpScreenId, string controlType, string parentText, string defaultBrowser, string defaultBrowserVersion)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Five values go into one Help event under Startup: control type, parent text, help
            // screen id, default browser and browser version.
            var parameters = new TrackableMetricsCollection();
            parameters.Add(TrackableMetricKey.ControlType, controlType);
            parameters.Add(TrackableMetricKey.ParentText, parentText);
            parameters.Add(TrackableMetricKey.HelpScreenId, helpScreenId);
            parameters.Add(TrackableMetricKey.DefaultBrowser, defaultBrowser);
            parameters.Add(TrackableMetricKey.DefaultBrowserVersion, defaultBrowserVersion);

            var featureReference = new Trackable(TrackableMetricFeature.Startup, TrackableMetricReference.Help, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }

        public void TrackServiceOptionsLaunch(string serviceOptionName, string defaultBrowser, string defaultBrowserVersion)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var parameters = new TrackableMetricsCollection();
            parameters.Add(TrackableMetricKey.ServiceOption, serviceOptionName);
            parameters.Add(TrackableMetricKey.DefaultBrowser, defaultBrowser);
            parameters.Add(TrackableMetricKey.DefaultBrowserVersion, defaultBrowserVersion);

            // Uses the same browser fields as the help event, filed under the Service reference
            // with the option name.
            var featureReference = new Trackable(TrackableMetricFeature.Startup, TrackableMetricReference.Service, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }

        public void TraceReportGeneration(string reportName, string entryPoint, bool reportType, int noOfPage, string featureReference)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }
            
            var parameters = new TrackableMetricsCollection();
            parameters.Add(TrackableMetricKey.ReportName, reportName);
            parameters.Add(TrackableMetricKey.EntryPoint, entryPoint);
            // Both values are turned into text: a reportType of true becomes "True", and a
            // noOfPage of 3 becomes "3".
            parameters.Add(TrackableMetricKey.ReportType, reportType.ToString());
            parameters.Add(TrackableMetricKey.ReportPage, noOfPage.ToString());

            var hubbleService = GetHubbleService();
            // Here the feature is Report and the reference comes from the caller, so the event
            // name depends entirely on featureReference.
            var featureTrackableMessage = new Trackable(TrackableMetricFeature.Report, featureReference, parameters.Collection.ToArray());
            hubbleService.Track(featureTrackableMessage);
        }

        // Tax Code Combine Start
        public void TrackLaunchTaxCodeCombine()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Marks the opening of the tax code combine feature. It carries no metrics.
            var featureReference = new TrackableFeature(TrackableMetricFeature.CombineTaxCode, TrackableMetricReference.Launch);

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }

        public void TrackSuccesfullyCombinedTaxCodes(string primaryTaxCode, string primaryTaxRate, string secondaryTaxCode, string secondaryTaxRate, string duration)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var feature = TrackableMetricFeature.CombineTaxCode;
            var featureReference = TrackableMetricReference.Combine;
            var parameters = new TrackableMetricsCollection();
            parameters.Add(TrackableMetricKey.PrimaryTaxCode, primaryTaxCode);
            parameters.Add(TrackableMetricKey.PrimaryTaxRate, primaryTaxRate);
            parameters.Add(TrackableMetricKey.SecondaryTaxCode, secondaryTaxCode);
            parameters.Add(TrackableMetricKey.SecondaryTaxRate, secondaryTaxRate);
            parameters.Add(TrackableMetricKey.Duration, duration);
            // The success event and the error event below share these five metrics. The error
            // event adds one more.
            var featureTrackableMessage = new Trackable(feature, featureReference, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureTrackableMessage);

        }

        public void TrackCombineTaxCodeError(string primaryTaxCode, string primaryTaxRate, string secondaryTaxCode, string secondaryTaxRate, string duration, string validationCode)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var parameters = new TrackableMetricsCollection();
            parameters.Add(TrackableMetricKey.PrimaryTaxCode, primaryTaxCode);
            parameters.Add(TrackableMetricKey.PrimaryTaxRate, primaryTaxRate);
            parameters.Add(TrackableMetricKey.SecondaryTaxCode, secondaryTaxCode);
            parameters.Add(TrackableMetricKey.SecondaryTaxRate, secondaryTaxRate);
            parameters.Add(TrackableMetricKey.Duration, duration);
            // The validation code is recorded under ErrorType, which is the only difference from
            // the success event.
            parameters.Add(TrackableMetricKey.ErrorType, validationCode);

            var featureReference = new Trackable(TrackableMetricFeature.CombineTaxCode, TrackableMetricReference.Error, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }
        // Tax Code Combine END

        // Receive Payment Advanced Search Combo START
        public void ReceivePaymentTrackLaunchAdvancedSearchInCardCombo()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Marks the opening of the advanced search in the receive payment card combo. It
            // carries no metrics.
            var featureReference = new TrackableFeature(TrackableMetricFeature.ReceivePaymentAdvancedSearchCardCombo, TrackableMetricReference.Launch);
            
            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }

        public void TrackSuccesfullyReceivePaymentAdvancedSearchInCardCombo(string advancedSearchUserAction)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var feature = TrackableMetricFeature.ReceivePaymentAdvancedSearchCardCombo;
            var featureReference = TrackableMetricReference.Search;
            var parameters = new TrackableMetricsCollection();
            // The single metric records which action the user took in the advanced search.
            parameters.Add(TrackableMetricKey.ReceivePaymentAdvancedSearchUserAction, advancedSearchUserAction);
            var featureTrackableMessage = new Trackable(feature, featureReference, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureTrackableMessage);
        }
        // Receive Payment Advanced Search Combo END

        public void TrackCloseApplication()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var hubbleService = GetHubbleService();
            // Filed under Startup with the Exit reference, pairing with the Launch event sent by
            // TrackStartupLaunch.
            var closeAppFtr = new TrackableFeature(TrackableMetricFeature.Startup, TrackableMetricReference.Exit);
            hubbleService.Track(closeAppFtr);
        }

        /// <summary>
        /// The stage (e.g. "RefreshRecoveryEntered") is the event name, filed under Startup.
        /// </summary>
        public void TrackRefreshTokenRecovery(string recoveryStage, Guid? myUserId, Guid? companyFileId)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            var parameters = new TrackableMetricsCollection();
            // A null id is passed through as a null metric value instead of being skipped.
            parameters.Add(TrackableMetricKey.MyDotUserId, myUserId?.ToString());
            parameters.Add(TrackableMetricKey.Cfid, companyFileId?.ToString());
            var featureReference = new Trackable(TrackableMetricFeature.Startup, recoveryStage, parameters.Collection.ToArray());

            var hubbleService = GetHubbleService();
            hubbleService.Track(featureReference);
        }
    }
}
