/*
 * Matches BudgetForPeriod member for member, with values one to five, but as a separate type.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BudgetForPeriodMessage
    {
        EachMonth = 1,
        PeriodStartingFrom = 2,
        EachQuarter = 3,
        EachHalf = 4,
        FinancialYear = 5
    }
}
