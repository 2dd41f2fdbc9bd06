/*
 * System account class: balance sheet is zero, profit and loss is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SystemAccountType
    {
        BalanceSheet = 0,
        ProfitAndLoss = 1
    }
}
