/*
 * Window and help-topic ids. No values are set explicitly, so each id is its position in the list,
 * starting with Begin at 0.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Window and help-topic ids.
    /// </summary>
    public enum WindowID
    {
        Begin,
        CardLookup,
        CardSensitiveRpt,
        InfoSuperTransaction,
        LaunchScreen,
        MainControl,
        Pay_Info,
        Payroll___Commands,
        Payroll___Pay_Control,
        Payroll___Pay_Ctl_Info,
        StartupLite,
        SyncAssistant
    }
}
