/*
 * Opens the user's default browser for OAuth sign-in and sign-out. The callback overload of
 * InvokeAsync rewrites the start URL with resources, a login hint and a state that carries this
 * process id, then launches it. It then waits up to five minutes on a caller-supplied
 * TaskCompletionSource, of the kind OAuthCallbackReceiver completes once SendOAuthCallback relays
 * the redirect from another process. The received URL gets its original state back before it is
 * returned. The no-callback overload only launches the URL and reports success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System.Text;
using System.Web;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    public class SystemBrowser : IBrowser
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The same five-minute value builds the timeout token in WaitForCallbackAsync and appears
        /// in the timeout log entry.
        /// </summary>
        private const int CallbackTimeoutMs = 300000; // 5 minutes
        /// <summary>
        /// May be null, in which case BuildAuthUrlWithResources adds no resource parameter.
        /// </summary>
        private readonly IEnumerable<string> _resources;

        /// <summary>
        /// The sequence is kept as given and enumerated each time a login URL is built.
        /// </summary>
        public SystemBrowser(IEnumerable<string> resources)
        {
            _resources = resources;
        }

        /// <summary>
        /// Used for RP-initiated logout. Nothing is awaited after launch, so Success only means
        /// starting the browser did not throw.
        /// </summary>
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            // The token is checked only here, before launch; once the browser starts, this
            // overload does not consult it again.
            if (cancellationToken.IsCancellationRequested)
            {
                Logger.Information("SystemBrowser: Cancellation requested before launch (no-callback); browser will not be started.");
                return new BrowserResult
                {
                    ResultType = BrowserResultType.UserCancel,
                    Error = "Logout was cancelled"
                };
            }

            var currentProcessId = Process.GetCurrentProcess().Id;

            Logger.Information("SystemBrowser: Starting browser (no-callback) for process {0}", currentProcessId);

            // Launches options.StartUrl unchanged, without the resource, login_hint and state
            // rewriting of the login overload.
            var browserLaunchResult = await LaunchBrowserSafely(options.StartUrl);
            if (browserLaunchResult != null)
            {
                Logger.Error("SystemBrowser: Browser launch failed (no-callback). ResultType={0} Error={1}", browserLaunchResult.ResultType, browserLaunchResult.Error);
                return browserLaunchResult;
            }

            Logger.Information("SystemBrowser: Browser launched (no-callback). ProcessId={0}", currentProcessId);

            // For RP-initiated logout, we don't need to wait for a callback; the front-channel
            // request to Okta is what revokes the session. Treat a clean browser launch as success.
            return new BrowserResult { ResultType = BrowserResultType.Success };
        }

        /// <summary>
        /// Launches a browser and waits for the OAuth callback URL using Windows messages.
        /// </summary>
        /// <param name="options">The browser options containing the authorization URL.</param>
        /// <param name="callbackTcs">Task completion source that will receive the callback URL via Windows message.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the operation.</param>
        /// <returns>The browser result containing the callback URL.</returns>
        /// <exception cref="ArgumentNullException">Thrown when options is null.</exception>
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, TaskCompletionSource<string> callbackTcs, CancellationToken cancellationToken = default)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            if (callbackTcs == null)
            {
                throw new ArgumentNullException(nameof(callbackTcs),
                    "A callback source is required for the login flow. Use the no-callback overload for RP-initiated logout.");
            }

            // Taken once so that the same id is embedded in the state and later used by
            // RestoreOriginalState to recognise it.
            var currentProcessId = Process.GetCurrentProcess().Id;

            Logger.Information($"SystemBrowser: Starting browser for process {currentProcessId}");

            // Add resources to the URL
            var authUrlWithResources = BuildAuthUrlWithResources(options.StartUrl, currentProcessId);

            // Launch the browser safely
            var browserLaunchResult = await LaunchBrowserSafely(authUrlWithResources);
            if (browserLaunchResult != null)
            {
                Logger.Error("SystemBrowser: Browser launch failed. ResultType={0} Error={1}", browserLaunchResult.ResultType, browserLaunchResult.Error);
                return browserLaunchResult;
            }

            Logger.Information("SystemBrowser: Browser launched. ProcessId={0}", currentProcessId);

            // Wait for the callback with timeout
            try
            {
                // A timeout surfaces as TimeoutException and caller cancellation as
                // OperationCanceledException, which the handlers below map to Timeout and
                // UserCancel results.
                var callbackUrl = await WaitForCallbackAsync(callbackTcs, cancellationToken);

                // A null or empty URL becomes UnknownError rather than a Success with no response.
                if (string.IsNullOrEmpty(callbackUrl))
                {
                    Logger.Error("SystemBrowser: OAuth callback received empty response because callbackUrl is null or empty.");
                    return new BrowserResult
                    {
                        ResultType = BrowserResultType.UnknownError,
                        Error = "Failed to receive OAuth callback"
                    };
                }

                // The response swaps the process-id state back to the state from StartUrl, so the
                // client can validate it against what it sent.
                return new BrowserResult
                {
                    ResultType = BrowserResultType.Success,
                    Response = RestoreOriginalState(callbackUrl, options.StartUrl, currentProcessId)
                };
            }
            catch (OperationCanceledException)
            {
                Logger.Information("SystemBrowser: OAuth login cancelled.");
                return new BrowserResult
                {
                    ResultType = BrowserResultType.UserCancel,
                    Error = "Login was cancelled"
                };
            }
            catch (TimeoutException)
            {
                Logger.Information("SystemBrowser: OAuth login timed out. TimeoutMs={0}", CallbackTimeoutMs);
                return new BrowserResult
                {
                    ResultType = BrowserResultType.Timeout,
                    Error = "Login timed out waiting for callback"
                };
            }
            catch (Exception ex)
            {
                Logger.ErrorException("SystemBrowser: Error waiting for OAuth callback.", ex);
                return new BrowserResult
                {
                    ResultType = BrowserResultType.UnknownError,
                    Error = "Error waiting for OAuth callback: " + ex.Message
                };
            }
        }

        /// <summary>
        /// Waits for the callback with proper cancellation and timeout handling.
        /// </summary>
        private async Task<string> WaitForCallbackAsync(TaskCompletionSource<string> callbackTcs, CancellationToken cancellationToken)
        {
            Logger.Information("SystemBrowser: Waiting for callback from external source...");

            // The linked source fires on whichever comes first: the caller's token or the
            // five-minute timer.
            using (var timeoutCts = new CancellationTokenSource(CallbackTimeoutMs))
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token))
            {
                // Set up cancellation to also complete the TCS
                using (linkedCts.Token.Register(() =>
                {
                    Logger.Information("SystemBrowser: Cancellation requested while waiting for callback");
                    // Tells the two causes apart: if only the timer fired, it is a timeout, and
                    // anything else counts as cancellation. Because this completes the caller's
                    // TCS, a timed-out or cancelled TCS cannot deliver a later URL. If the URL has
                    // already arrived, the TrySet call does nothing.
                    if (timeoutCts.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
                    {
                        callbackTcs.TrySetException(new TimeoutException("Timeout waiting for OAuth callback"));
                    }
                    else
                    {
                        callbackTcs.TrySetCanceled(linkedCts.Token);
                    }
                }))
                {
                    try
                    {
                        // Completes when the URL is set on the TCS, or when the registration above
                        // faults or cancels it.
                        var result = await callbackTcs.Task;
                        Logger.Information($"SystemBrowser: Received callback, length: {result?.Length ?? 0}");
                        return result;
                    }
                    catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
                    {
                        Logger.Error("SystemBrowser: Timeout waiting for OAuth callback");
                        throw new TimeoutException("Timeout waiting for OAuth callback");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the authorization URL including required resource parameters and process ID.
        /// </summary>
        private string BuildAuthUrlWithResources(string startUrl, int processId)
        {
            // UriBuilder keeps the scheme, host and path; only the query is rebuilt, and
            // HttpUtility's collection URL-encodes the values when turned back into a string.
            var uriBuilder = new UriBuilder(startUrl);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);

            if (_resources != null)
            {
                // All resources go into one value separated by single spaces. For example, ["a",
                // "b"] gives "a b", and an empty sequence adds nothing.
                var resources = string.Join(" ", _resources);
                if (!string.IsNullOrEmpty(resources))
                {
                    query.Add("resource", resources);
                }
            }

            // Add login_hint based on last login email (if present)
            var lastLoginEmail = GetLastLoginEmail();
            if (!string.IsNullOrWhiteSpace(lastLoginEmail))
            {
                query.Add("login_hint", lastLoginEmail);
            }

            // Pass process ID through state parameter so callback can find the right window
            // Format: base64({"original": originalState, "pid": processId})
            var originalState = query["state"];
            // The state is rewritten last. RestoreOriginalState later recomputes this exact value
            // to recognise it in the callback.
            var stateWithProcessId = EmbedProcessIdInState(originalState, processId);
            query["state"] = stateWithProcessId;

            uriBuilder.Query = query.ToString();
            return uriBuilder.ToString();
        }

        /// <summary>
        /// Embeds process ID in the state parameter for OAuth callback routing.
        /// </summary>
        private string EmbedProcessIdInState(string originalState, int processId)
        {
            // For example, original state "abc" and pid 1234 give {"original":"abc","pid":1234},
            // which is then Base64-encoded from its UTF-8 bytes. A null state is written as an
            // empty string.
            var stateData = $"{{\"original\":\"{originalState ?? ""}\",\"pid\":{processId}}}";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(stateData));
        }

        /// <summary>
        /// The provider hands back the state that carries the process ID; the original state is put
        /// back in its place so that the client can match it against the state it sent.
        /// </summary>
        private string RestoreOriginalState(string callbackUrl, string startUrl, int processId)
        {
            // Recovers the original state from the same StartUrl that BuildAuthUrlWithResources
            // rewrote, so nothing has to be stored between the two calls.
            var originalState = HttpUtility.ParseQueryString(new UriBuilder(startUrl).Query)["state"];
            var uriBuilder = new UriBuilder(callbackUrl);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            // Embedding is deterministic, so re-embedding the original state must reproduce the
            // returned state exactly. Any other returned state leaves the callback URL untouched.
            if (query["state"] != EmbedProcessIdInState(originalState, processId))
            {
                return callbackUrl;
            }

            query["state"] = originalState;
            uriBuilder.Query = query.ToString();
            return uriBuilder.ToString();
        }

        /// <summary>
        /// Being virtual, a subclass can supply the hint without reading the file on disk.
        /// </summary>
        protected virtual string GetLastLoginEmail()
        {
            return SsoLoginHintStorage.GetLastLoginEmail();
        }

        /// <summary>
        /// Launches a browser safely, returning a BrowserResult if an error occurred.
        /// </summary>
        private Task<BrowserResult> LaunchBrowserSafely(string url)
        {
            try
            {
                LaunchBrowser(url);
                // A null result means the launch succeeded; both InvokeAsync overloads return any
                // non-null result straight away.
                return Task.FromResult<BrowserResult>(null);
            }
            catch (Exception ex)
            {
                return Task.FromResult(new BrowserResult
                {
                    ResultType = BrowserResultType.UnknownError,
                    Error = "Failed to launch browser: " + ex.Message
                });
            }
        }

        protected virtual void LaunchBrowser(string url)
        {
            // UseShellExecute hands the URL to the shell, which opens it with the user's default
            // browser.
            var psi = new ProcessStartInfo
            {
                UseShellExecute = true,
                FileName = url
            };
            Process.Start(psi);
        }

        /// <summary>
        /// Sender side of the callback, run in the process that received the redirect. Given the
        /// login process id, it finds that process's receiver window and delivers the URL. Returns
        /// false when no window is found, the receiver answers zero, or anything throws.
        /// </summary>
        public static bool SendOAuthCallback(int targetProcessId, string callbackUrl)
        {
            Logger.Information($"SendOAuthCallback: Looking for callback window in process {targetProcessId}");

            try
            {
                var hWnd = OAuthCallbackReceiver.FindCallbackWindow(targetProcessId);
                if (hWnd == IntPtr.Zero)
                {
                    Logger.Error($"SendOAuthCallback: Could not find callback window for process {targetProcessId}");
                    return false;
                }

                Logger.Information($"SendOAuthCallback: Found window handle {hWnd}, sending message...");
                var success = OAuthCallbackReceiver.SendCallbackMessage(hWnd, callbackUrl);
                if (success)
                {
                    Logger.Information("SendOAuthCallback: Message sent successfully");
                }
                else
                {
                    Logger.Error("SendOAuthCallback: Failed to send message");
                }
                return success;
            }
            catch (Exception ex)
            {
                Logger.Error($"SendOAuthCallback: Failed to send callback via Windows message. Error: {ex.GetType().Name} - {ex.Message}");
                return false;
            }
        }
    }
}
