/*
 * System preference options, numbered explicitly from zero to nine with no gaps, from RefreshItems
 * to CategoryTracking.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PreferencesOptionsSystem
    {
        RefreshItems = 0,
        TimeBilling = 1,
        TimeSheets = 2,
        RetailManager = 3,
        TimeslipAccountLink = 4,
        MultiCurrency = 5,
        LiveCurrencyRates = 6,
        InternetHelp = 7,
        JobNotAssigned = 8,
        CategoryTracking = 9
    }
}
