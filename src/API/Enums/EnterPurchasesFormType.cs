/*
 * Purchase form modes: quote, order, bill or receive items, numbered from zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum EnterPurchasesFormType
    {
        Quote,
        Order,
        Bill,
        ReceiveItems
    }
}
