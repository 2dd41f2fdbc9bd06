/*
 * What a card lookup searches: unknown, employees and suppliers, or customers.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CardLookupSearchType
    {
        Unknown,
        EmployeeSupplier,
        Customer
    }
}
