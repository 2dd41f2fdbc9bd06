/*
 * Kinds of sales and purchase reference information, with Comment first at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SalesPurchaseInfoType
    {
        Comment,
        ShippingMethod,
        ReferralSource,
        PaymentMethod
    }
}
