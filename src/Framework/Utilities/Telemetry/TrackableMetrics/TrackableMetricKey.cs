/*
 * Key strings for telemetry properties, all upper case with underscores. Most spell out the field
 * name, but several do not: ServiceOption is "SERVICE", CompanyFileType is "CF_TYPE", ReportType
 * is "IS_CUSTOM_REPORT", ReportPage is "PAGES". When matching recorded data, go by the value
 * rather than the field name.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public static class TrackableMetricKey
    {
        public static string MyDotUserId = "MYDOT_USER_ID";
        public static string Cfid = "CFID";
        public static string Region = "REGION";
        public static string SerialNumber = "SERIAL_NUMBER";
        public static string CompanyFileSessionId = "COMPANY_FILE_SESSION_ID";
        public static string Product = "PRODUCT";
        public static string ProductFamily = "PRODUCT_FAMILY";
        public static string ErrorType = "ERROR_TYPE";
        public static string ControlType = "CONTROL_TYPE";
        public static string ParentText = "PARENT_TEXT";
        public static string HelpScreenId = "HELP_SCREEN_ID";
        public static string DefaultBrowser = "DEFAULT_BROWSER";
        public static string DefaultBrowserVersion = "DEFAULT_BROWSER_VERSION";
        public static string ServiceOption = "SERVICE";
        public static string CompanyFileType = "CF_TYPE";
        public static string EntryPoint = "ENTRY_POINT";
        public static string ReportName = "REPORT_NAME";
        public static string ReportType = "IS_CUSTOM_REPORT";
        public static string ReportPage = "PAGES";
        public static string PrimaryTaxCode = "PRIMARY_TAX_CODE";
        public static string PrimaryTaxRate = "PRIMARY_TAX_RATE";
        public static string SecondaryTaxCode = "SECONDARY_TAX_CODE";
        public static string SecondaryTaxRate = "SECONDARY_TAX_RATE";
        public static string Duration = "DURATION";
        /// <summary>
        /// The value drops the "ReceivePayment" part of the field name.
        /// </summary>
        public static string ReceivePaymentAdvancedSearchUserAction = "ADVANCED_SEARCH_USER_ACTION";
    }
}
