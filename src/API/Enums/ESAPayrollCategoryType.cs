/*
 * Payroll category kinds numbered one to six, from wages to taxes.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ESAPayrollCategoryType
    {
        Wages = 1,
        Superannuation = 2,
        Entitlements = 3,
        Deductions = 4,
        Expenses = 5,
        Taxes = 6
    }
}
