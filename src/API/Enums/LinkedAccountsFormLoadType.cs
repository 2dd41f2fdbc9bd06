/*
 * Load modes for the linked accounts form. Unknown is zero and the rest follow in declaration
 * order, ending with BankingGainOrLoss at eleven.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum LinkedAccountsFormLoadType
    {
        Unknown,
        SalesLateCharges,
        SalesDiscounts,
        PurchasesLateCharges,
        PurchasesDiscounts,
        PurchasesReceiveItemsReceipts,
        BankingUndepositedFunds,
        BankingElectronicPayment,
        SalesIncomeForFreight,
        SalesCustomerReceipts,
        PurchasesFreight,
        BankingGainOrLoss
    }
}
