/*
 * Card filters whose explicit values do not follow declaration order: Personal is 4,
 * EmployeePayroll is 5, and CombinePrimaryCard follows CombineSecondaryCard as 7.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CardSearchType
    {
        AllCards,
        Customer,
        Supplier,
        Employee,
        EmployeePayroll = 5,
        Personal = 4,
        CombineSecondaryCard = 6,
        CombinePrimaryCard
    }
}
