namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Tab indexes of the preferences screen, numbered from 0.
    /// Can be used in conjunction with SetTitle
    /// </summary>
    public enum PreferencesTabOptions
    {
        System = 0,
        Windows = 1,
        ReportAndForms = 2,
        Banking = 3,
        Sales = 4,
        Purchases = 5,
        Inventory = 6,
        Security = 7,
        EmailDefault = 8
    }
}
