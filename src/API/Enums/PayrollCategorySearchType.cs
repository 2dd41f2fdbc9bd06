/*
 * Payroll category filters, from single kinds to combinations with groups, numbered from zero with
 * AllCategories last at eleven.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PayrollCategorySearchType
    {
        Entitlement,
        Deductions,
        Expenses,
        Superannuation,
        Taxes,
        Hourly,
        Groups,
        HourlyAndGroups,
        WagesAndGroup,
        WagesSuperDeductionAndGroup,
        AllCategoriesExceptGroups,
        AllCategories
    }
}
