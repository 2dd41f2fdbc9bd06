/*
 * Journal filters numbered zero to six, with All set to minus one so it never matches any journal
 * value.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum JournalTransactions
    {
        General = 0x0,
        Sales = 0x1,
        Purchases = 0x2,
        CashDisbursement = 0x3,
        CashReceipts = 0x4,
        InventoryJournal = 0x5,
        Payroll = 0x6,
        All = -1
    }
}
