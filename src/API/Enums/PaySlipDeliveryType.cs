/*
 * Pay slip delivery: printed is zero, emailed is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PaySlipDeliveryType
    {
        ToBePrinted = 0,
        ToBeEmailed = 1
    }
}
