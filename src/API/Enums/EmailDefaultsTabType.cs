/*
 * Tabs of the email defaults settings, numbered from zero with Sales first.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum EmailDefaultsTabType
    {
        Sales,
        Purchases,
        Statements,
        Remittances,
        PaySlips,
        PaySummary,
        Receipt
    }
}
