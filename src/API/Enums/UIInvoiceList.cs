/*
 * Time billing invoice list views, numbered from zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum UIInvoiceList
    {
        TimeBillingInvoice,
        WorkingProgress,
        CompletedWork
    }
}
