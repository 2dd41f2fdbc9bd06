/*
 * Value strings for telemetry: connection kinds, entry points for opening or managing company
 * files, user actions in the payment advanced search, and a fixed product family name.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public static class TrackableMetricValue
    {
        public static string Online = "Online";
        public static string Offline = "Offline";
        public static string Local = "Local";
        
        /// <summary>
        /// Entry-point values drop the "EntryPoint" prefix, and some change further, such as
        /// EntryPointRecentlyOpened becoming "RecentlyOpenedCompanyFile".
        /// </summary>
        public static string EntryPointLibrary = "Library";
        public static string EntryPointCreateCompanyFile = "CreateCompanyFile";
        public static string EntryPointMigrateCompanyFile = "MigrateCompanyFile";
        public static string EntryPointUploadCompanyFile = "UploadCompanyFile";
        public static string EntryPointRecentlyOpened = "RecentlyOpenedCompanyFile";
        public static string EntryPointCheckoutCompanyFile = "CheckoutCompanyFile";
        public static string EntryPointCheckInCompanyFile = "CheckInCompanyFile";
        public static string EntryPointUndoCheckOutCompanyFile = "UndoCheckOutCompanyFile";
        public static string EntryPointSignInToAccountRightLive = "SignInToAccountRightLive";
        public static string EntryPointRestore = "RestoreCompanyFile";
        public static string EntryPointFile = "File";

        /// <summary>
        /// Action values are prefixed by input device: "Key_" or "Mouse_".
        /// </summary>
        public static string ReceivePaymentAdvancedSearchPressEnter = "Key_Enter";
        public static string ReceivePaymentAdvancedSearchPressSpace = "Key_Space";
        public static string ReceivePaymentAdvancedSearchClickOk = "Mouse_ClickOK";
        public static string ReceivePaymentAdvancedSearchDoubleClick = "Mouse_DoubleClick";       
        
        public static string ProductFamily = "AccountRight";
    }
}
