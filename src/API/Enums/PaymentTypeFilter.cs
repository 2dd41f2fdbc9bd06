/*
 * Payment kinds to filter on: pay bills, spend money or credit refunds.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PaymentTypeFilter
    {
        PayBills,
        SpendMoney,
        CreditRefunds
    }
}
