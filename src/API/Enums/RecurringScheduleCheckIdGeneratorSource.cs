/*
 * Source of a recurring schedule's check number: next sequential number is zero, custom number is
 * one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum RecurringScheduleCheckIdGeneratorSource
    {
        UseTheNextSequentialNumber = 0,
        UseCustomNumber = 1
    }
}
