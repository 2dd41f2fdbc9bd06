/*
 * Business insight groups numbered one to seven; each value is the tens digit of the values of its
 * insight types.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum BusinessInsightsGroups
    {
        Summary = 1,
        Sales = 2,
        Profit = 3,
        Supplier = 4,
        Customer = 5,
        Cash = 6,
        Account_Details = 7
    }
}
