/*
 * Budget period choices numbered one to five, from each month up to the financial year.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BudgetForPeriod
    {
        EachMonth = 1,
        PeriodStartingFrom = 2,
        EachQuarter = 3,
        EachHalf = 4,
        FinancialYear = 5
    }
}
