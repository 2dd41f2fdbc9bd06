/*
 * Year-end adjustment filter for finding transactions; All is zero and therefore the default.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum FindTransactionYearEndType
    {
        All = 0,
        ExcludeYearEndAdjustment = 1,
        YearEndAdjustmentOnly = 2
    }
}
