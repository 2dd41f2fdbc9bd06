/*
 * Stages and outcomes of a backup or restore, from Initialized through request and worker stages
 * to success, failure, cancellation or timeout.
 */
namespace VALNEVIK.Huxley.UI.Framework.Enums
{
    public enum BackupRestoreResult
    {
        Initialized,
        RequestSent,
        WaitingForWorker,
        InProgress,
        Success,
        Succeeded,
        Failed,
        CancelledBeforeSendingRequest,
        Cancelled,
        CancellationFailure,
        Timeout
    }
}
