/*
 * Where a payroll category lookup comes from, with Unknown at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PayrollCategoryLookupSearchType
    {
        Unknown,
        EmployeeCard,
        FindTransactions
    }
}
