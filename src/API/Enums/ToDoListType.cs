/*
 * To-do list sections, numbered from zero in declaration order, from AccountsReceivable first to
 * ContactAlert last at nine.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ToDoListType
    {
        AccountsReceivable,
        AccountsPayable,
        RecurringTransactions,
        RecurringSales,
        RecurringPurchases,
        ExpiringDiscounts,
        SaleOrders,
        PurchaseOrders,
        StockAlert,
        ContactAlert
    }
}
