/*
 * Journal subtypes zero to six, plus All at seven; unlike JournalTransactions, All is not minus
 * one and the order of members differs.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum TransactionJournalSubType
    {
        General = 0, 
        Disbursement = 1,
        Payroll = 2, 
        Receipts = 3, 
        Sales = 4, 
        Purchases = 5, 
        Inventory = 6, 
        All = 7
    }
}
