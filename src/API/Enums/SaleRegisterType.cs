/*
 * Sales register views zero to five, matching PurchaseRegisterTypes value for value.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SaleRegisterType
    {
        AllSales = 0,
        Quotes = 1,
        Orders = 2,
        OpenInvoices = 3,
        ReturnsAndCredits = 4,
        ClosedInvoices = 5
    }
}
