/*
 * Recurring schedule action: remind the user is zero, record automatically is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum RecurringScheduleAlertType
    {
        RemindUserToRecordThisTransaction = 0,
        AutomaticallyRecordThisTransaction = 1
    }
}
