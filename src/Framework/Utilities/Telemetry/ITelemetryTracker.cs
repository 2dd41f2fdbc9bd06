/*
 * Declares the telemetry calls the UI can make, grouped by feature: startup, opening a company
 * file, help and service options, report generation, tax code combining, the receive-payment card
 * search, closing the application and sign-in recovery. Setters for the application session id,
 * identity token and company file attributes sit beside the event calls, and each takes its values
 * as plain strings. The ReportInvokeAction enum lists four report actions. No member of the
 * interface takes that enum as a parameter.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry
{
    public interface ITelemetryTracker
    {
        
        #region Application Start up 

        void TrackStartupLaunch();

        #endregion

        #region Opening Company File

        void TrackOpenCompanyFileEntryPoint(string entryPointValue);

        void TrackOpenCompanyFile();

        #endregion

        #region Generic Attributes

        void SetApplicationSessionId(string sessionId);

        void SetIdentityToken(string identityToken);

        /// <summary>
        /// Sets all six company file fields in a single call, so a caller needs every value at hand
        /// at once.
        /// </summary>
        void SetCompanyFileAttributes(string cfid, string companyFileType, string region, string productType, string hashSerialNumber, string companyFileSessionId);

        #endregion

        #region Help and Services Options

        void TrackHelpLaunch(string helpScreenId, string controlType, string parentText, string defaultBrowser, string defaultBrowserVersion);

        void TrackServiceOptionsLaunch(string serviceOptionName, string defaultBrowser, string defaultBrowserVersion);

        #endregion

        #region Report Generation

        void TraceReportGeneration(string reportName, string entryPoint, bool reportType, int noOfPage, string featureReference);

        #endregion

        #region Tax Code Combine

        /// <summary>
        /// Both tax rates and the duration are strings, so callers must format them before the
        /// call.
        /// </summary>
        void TrackSuccesfullyCombinedTaxCodes(string primaryTaxCode, string primaryTaxRate, string secondaryTaxCode, string secondaryTaxRate, string duration);

        void TrackLaunchTaxCodeCombine();

        /// <summary>
        /// Takes the same fields as the success event plus a validation code.
        /// </summary>
        void TrackCombineTaxCodeError(string primaryTaxCode, string primaryTaxRate, string secondaryTaxCode, string secondaryTaxRate, string duration, string validationCode);

        #endregion

        #region Receive Payment

        void ReceivePaymentTrackLaunchAdvancedSearchInCardCombo();

        void TrackSuccesfullyReceivePaymentAdvancedSearchInCardCombo(string userOperation);

        #endregion

        #region Close application

        void TrackCloseApplication();

        #endregion

        #region Sign-in

        /// <summary>
        /// Records a stage of the sign-in recovery that follows a failed token refresh.
        /// </summary>
        void TrackRefreshTokenRecovery(string recoveryStage, System.Guid? myUserId, System.Guid? companyFileId);

        #endregion
    }

    /// <summary>
    /// Holds four report actions: display, audit display, refresh and print.
    /// </summary>
    public enum ReportInvokeAction
    {
        DisplayReport,
        DisplayAudit,
        RefreshReport,
        PrintReport
    }
}
