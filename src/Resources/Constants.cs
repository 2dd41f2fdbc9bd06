namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Fixed, non-localised strings shared by the UI: server names, web addresses and file extensions.
    /// </summary>
    public static class Constants
    {
        public const string HuxleyServer_Name_Local = "localhost";

        public const string ProductUpdate_GetTheLatestVersion_Website = "https://www.vendor.example/downloads/latest";

        public const string SingleTouchPayroll_SendPayEvent_ReportLater_LearnHow_Website = "https://help.vendor.example/payroll/send-pay-event-later";

        public const string ActivationConfirmationWizard_ByPhone_LicenceFileExtension = "loken";
    }
}
