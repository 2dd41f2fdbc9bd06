/*
 * Transaction kinds used by the bank register, numbered from zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BankRegisterType
    {
        SpendMoney,
        ReceiveMoney,
        EnterSale,
        ReceivePayment,
        EnterPurchase,
        PayBill
    }
}
