/*
 * Finance charge dialog answers; Cancel is zero, so an unset value reads as Cancel.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum FinanceChargeDialogResult
    {
        Cancel = 0,
        PrintNow = 1,
        PrintLater = 2
    }
}
