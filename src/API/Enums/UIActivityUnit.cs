/*
 * Activity unit: NonHourly is zero, Hourly is one and UnKnown is two, declared in reverse order of
 * value.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum UIActivityUnit
    {
        UnKnown = 2,
        Hourly = 1,
        NonHourly = 0
    }
}
