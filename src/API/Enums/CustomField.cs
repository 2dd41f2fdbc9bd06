/*
 * Named custom card fields, with None first at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CustomField
    {
        None,
        Anniversary,
        Birthday,
        Spouse,
        Categories
    }
}
