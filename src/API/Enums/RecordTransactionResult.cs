/*
 * Outcome of recording a transaction, which can include a request to re-enter the date.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum RecordTransactionResult
    {
        None,
        Failed,
        Succeeded,
        ReenterDate
    }
}
