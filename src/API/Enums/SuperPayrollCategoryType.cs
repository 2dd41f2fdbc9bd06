/*
 * Superannuation category kinds: deduction before tax, deduction after tax, or expense.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SuperPayrollCategoryType
    {
        SuperDeductionBeforeTax,
        SuperDeductionAfterTax,
        SuperExpense
    }
}
