/*
 * Checks a company data audit can run. They are numbered implicitly from zero in declaration
 * order, so the order of the list sets each value.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CompanyDataAuditorReviewOptions
    {
        ReconcileInvoicesWithLinkedReceivablesAccount,
        ReconcilingPurchasesWithLinkedPayablesAccount,
        CompareItemValuesToInventoryAccount,
        ScanForFutureDatedTransactions,
        ScanForPrepaidTransactions,
        ScanForDepositsPaid,
        /// <summary>
        /// The job exception checks and the tax checks that follow come in pairs: cash and invoice,
        /// or sales and purchases.
        /// </summary>
        CheckForJobExceptionsCashTransactions,
        CheckForJobExceptionsInvoiceTransactions,
        ReviewAuditTrailChanges,
        ReconcilePayrollLiabilityPayments,       
        CheckForTaxAmountVariancesSales,
        CheckForTaxAmountVariancesPurchases,
        CheckForTaxCodeExceptionsInvoiceTransactions,
        CheckForTaxCodeExceptionsCashTransactions,
        /// <summary>
        /// This is the last member, with value 14.
        /// </summary>
        ReconcileTaxCodeDetailsWithLinkedAccounts
    }
}
