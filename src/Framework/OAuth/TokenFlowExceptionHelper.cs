/*
 * Keeps a short in-memory trace of the token flow and attaches its latest entries to
 * OAuthException messages. WriteMemoryTrace timestamps and truncates each entry into
 * TokenFlowMemoryLogger. CreateOAuthExceptionWithMemoryTrace appends a snapshot of the last 30
 * entries to the message. An out-of-memory failure in either path sets a shared flag that stops
 * further trace writes, and any failure while building an exception falls back to the plain
 * message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AR.Common.oAuth;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    internal static class TokenFlowExceptionHelper
    {
        private const int GetTokenMemoryTraceEntriesOnException = 30;
        private const int MaxMemoryTraceEntryChars = 512;
        private const int MaxMemoryTraceSnapshotChars = 6000;
        /// <summary>
        /// A non-zero value disables WriteMemoryTrace. It is only ever set to 1 and never reset,
        /// and it is read and written through Interlocked across threads.
        /// </summary>
        private static int _disableMemoryTrace;

        public static void WriteMemoryTrace(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            // A CompareExchange whose two values are equal acts as an atomic read of the flag.
            if (Interlocked.CompareExchange(ref _disableMemoryTrace, 0, 0) != 0)
            {
                return;
            }

            try
            {
                // Each entry is an ISO 8601 UTC timestamp, a space, then the message cut to 512
                // characters plus "...".
                TokenFlowMemoryLogger.Instance.Write(string.Format("{0:O} {1}", DateTime.UtcNow, Truncate(message, MaxMemoryTraceEntryChars)));
            }
            catch (OutOfMemoryException)
            {
                Interlocked.Exchange(ref _disableMemoryTrace, 1);
            }
            catch (Exception)
            {
            }
        }

        public static OAuthException CreateOAuthExceptionWithMemoryTrace(OAuthErrorCode errorCode, string message, Exception innerException = null)
        {
            try
            {
                // Skips a second snapshot when the message already carries one, for example when
                // an already-traced message is passed in again.
                if (!string.IsNullOrEmpty(message) && message.IndexOf("GetTokenMemoryTrace=", StringComparison.Ordinal) >= 0)
                {
                    return new OAuthException(errorCode, message, innerException);
                }

                var traceSnapshot = BuildMemoryTraceSnapshot(TokenFlowMemoryLogger.Instance.GetRecentLogs(GetTokenMemoryTraceEntriesOnException));
                var messageWithTrace = string.Format("{0} | GetTokenMemoryTrace={1}", message, traceSnapshot);
                return new OAuthException(errorCode, messageWithTrace, innerException);
            }
            catch (OutOfMemoryException)
            {
                Interlocked.Exchange(ref _disableMemoryTrace, 1);
                return CreateOAuthExceptionWithoutMemoryTrace(errorCode, message, innerException);
            }
            catch (Exception)
            {
                return CreateOAuthExceptionWithoutMemoryTrace(errorCode, message, innerException);
            }
        }

        private static string BuildMemoryTraceSnapshot(IList<string> trace)
        {
            if (trace == null || trace.Count == 0)
            {
                return "<empty>";
            }

            var builder = new System.Text.StringBuilder();
            // For example, with 30 entries each cut to 515 characters, the builder holds 5,705
            // characters after 11 entries and 6,224 after 12, so the loop stops after the 12th.
            for (var index = 0; index < trace.Count; index++)
            {
                if (index > 0)
                {
                    builder.Append(" || ");
                }

                builder.Append(Truncate(trace[index], MaxMemoryTraceEntryChars));
                if (builder.Length >= MaxMemoryTraceSnapshotChars)
                {
                    builder.Append(" || <truncated>");
                    break;
                }
            }

            // The whole snapshot is then held to 6,000 characters plus the "..." that Truncate
            // appends.
            return Truncate(builder.ToString(), MaxMemoryTraceSnapshotChars);
        }

        private static OAuthException CreateOAuthExceptionWithoutMemoryTrace(OAuthErrorCode errorCode, string message, Exception innerException)
        {
            // The fixed text is used only for a blank message; otherwise the caller's message is
            // kept as is.
            var safeMessage = string.IsNullOrWhiteSpace(message)
                ? "[AuthClient.GetTokenInfo] OAuth error under memory pressure."
                : message;

            return new OAuthException(errorCode, safeMessage, innerException);
        }

        private static string Truncate(string value, int maxLength)
        {
            // Results can reach maxLength + 3 characters because of the appended "...". Null,
            // empty and short values come back unchanged.
            if (string.IsNullOrEmpty(value) || maxLength <= 0 || value.Length <= maxLength)
            {
                return value;
            }

            return value.Substring(0, maxLength) + "...";
        }
    }
}
