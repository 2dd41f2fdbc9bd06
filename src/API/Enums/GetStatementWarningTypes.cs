/*
 * Statement warnings numbered one to four; they are written as hex but are not flags, since 3
 * equals 1 OR 2.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum GetStatementWarningTypes
    {
        MpsNotRegistered = 0x1,
        NoFirstDate = 0x2,
        NoMatchingTransactions = 0x3,
        AccountsNotMatched = 0x4
    }
}
