/*
 * How often to warn: on every change, once per transaction, or once per OK click.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum WarningNotificationType
    {
        WarnOnAllChanges,
        WarnOncePerTransaction,
        WarnOncePerOKClicked
    }
}
