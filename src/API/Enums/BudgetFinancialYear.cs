/*
 * Budget year choice: the current financial year is zero and the next is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BudgetFinancialYear
    {
        CurrentYear = 0,
        NextYear = 1
    }
}
