/*
 * How an account form is loaded, starting with Unknown at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum AccountFormLoadType
    {
        Unknown,
        PrepareElectronicPaymentBank,
        PrepareElectronicPaymentCreate,
        AccountHistory
    }
}
