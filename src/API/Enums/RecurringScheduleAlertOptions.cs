/*
 * When a recurring schedule alerts: never, on its due date, or some days in advance.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum RecurringScheduleAlertOptions
    {
        Never,
        OnItsDueDate,
        NumberOfDaysInAdvance
    }
}
