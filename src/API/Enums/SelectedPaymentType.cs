/*
 * Payment type selection: AllTypes is zero, followed by four specific kinds.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SelectedPaymentType
    {
        AllTypes,
        SpendMoney,
        PayBills,
        PayEmployees,
        PayLiabilities
    }
}
