/*
 * Enum of screen identifiers. None is the default value 0, and Generic is the type the example
 * program maps to HelloForm.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Identifies each screen; the key of every view registry.
    /// </summary>
    public enum UIViewType
    {
        None,
        Default,
        NotSet,
        Generic,
        Information,
        Login,
        ChangePassword,
        ModernProductFeedback,
        CompanyPreferences,
        Employees,
        BuyingInvoice,
        BuyingInvoiceLine,
        BuyingReceipt,
        BuyingReceiptLine,
        BuyingCreditNote,
        BuyingCreditNoteLine,
        SellingInvoice,
        SellingInvoiceLine,
        SellingReceiptLine,
        SellingCreditNoteLine,
        InventoryItemLinePurchase,
        InventoryItemLineAdjustment,
        InventoryItemLineSales
    }
}
