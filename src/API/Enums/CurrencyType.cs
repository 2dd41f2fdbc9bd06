/*
 * Marks a currency as local, zero, or foreign, one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CurrencyType
    {
        Local = 0,
        Foreign = 1
    }
}
