/*
 * Statement type: invoice is zero, activity is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum StatementTypeFilter
    {
        Invoice,
        Activity
    }
}
