/*
 * Individual business insights, numbered so the tens digit gives the group in
 * BusinessInsightsGroups and the units digit gives the position within that group.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BusinessInsightsType
    {
        /// <summary>
        /// Summary insights use 11 to 17; for example, Summary_CustomersOwing is 14, the fourth
        /// entry of group 1.
        /// </summary>
        Summary_MonthlySales = 11,
        Summary_PendingSales = 12,
        Summary_CurrentMonthProfit = 13,
        Summary_CustomersOwing = 14,
        Summary_SuppliersOwed = 15,
        Summary_CashPositionEstimate = 16,
        Summary_BankAccAndCC = 17,

        Sales_SalesItemValue = 21,
        Sales_ActualVsBudget = 22,
        Sales_SalesActivities = 23,
        Sales_SalesForecast = 24,

        Profit_IncomeExpense = 31,
        Profit_ProfitMargin = 32,
        Profit_CumulativeIncomeExpenseProfit = 33,
        Profit_Top10Spending = 34,

        Supplier_SuppliersOwed = 41,
        Supplier_AgedPayables = 42,
        Supplier_TopSuppliers = 43,
        Supplier_SupplierPurchaseHistory = 44,

        Customer_CustomersOwing = 51,
        Customer_AgedReceivables = 52,
        Customer_TopCustomers = 53,
        Customer_CustomerSaleHistory = 54,

        /// <summary>
        /// Cash has a single insight, 61, so group value 6 maps to only this member.
        /// </summary>
        Cash_PositionEstimateDetail = 61,

        Account_Details_BankAccAndCC = 71,
        Account_Details_TotalAssets = 72,
        Account_Details_TotalLiabilities = 73
    }
}
