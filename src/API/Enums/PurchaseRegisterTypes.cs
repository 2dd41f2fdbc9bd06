/*
 * Purchase register views zero to five, numbered to match the corresponding views in
 * SaleRegisterType.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PurchaseRegisterTypes
    {
        AllPurchases = 0,
        Quotes = 1,
        Orders = 2,
        OpenBills = 3,
        ReturnsAndDebits = 4,
        ClosedBills = 5
    }
}
