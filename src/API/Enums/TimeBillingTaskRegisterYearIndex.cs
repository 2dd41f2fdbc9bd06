/*
 * Each value is its offset from the current year: zero is current, one is next, and minus one to
 * minus five are previous years.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum TimeBillingTaskRegisterYearIndex
    {
        PreviousYear1 = -1,
        PreviousYear2 = -2,
        PreviousYear3 = -3,
        PreviousYear4 = -4,
        PreviousYear5 = -5,
        CurrentYear = 0,
        NextYear = 1
    }
}
