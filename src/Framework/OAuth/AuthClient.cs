/*
 * Obtains, caches and renews OpenID Connect tokens for a Windows Forms desktop client, and runs an
 * interactive recovery when a token can no longer be renewed. The login paths first accept a
 * cached token whose user has a "username" claim. Otherwise they run a browser sign-in through
 * OidcClient, whose redirect is delivered by a callback receiver, and then cache the token
 * together with the last successful username and subject. GetTokenInfo is serialized by a static
 * lock and refreshes the access token with retries when it is close to expiry. If refresh fails it
 * falls back to a still-valid token, and failing that it asks the user to sign in again or close
 * the open company file. A refusal, or a sign-in as a different account, forces the file closed
 * and sets a flag that makes token requests still queued behind the lock throw while a file stays
 * open. Dialogs and form updates are marshalled to the MDI host's thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AR.Common.oAuth;
using IdentityModel.Client;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.Gateway.Client;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry;
using VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.OAuth;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    /// <summary>
    /// Implements IIdamClient. All cached state lives in the instance's own MemoryCache, but the
    /// lock around GetTokenInfo is static and so is shared by every instance.
    /// </summary>
    public class AuthClient : IIdamClient
    {
        #region Constants & Fields

        /// <summary>
        /// Minutes before expiry at which GetTokenInfo refreshes. For example, at 10:00 a token
        /// expiring at 10:04 is refreshed because 10:00 + 5 = 10:05 is at or after 10:04, while a
        /// token expiring at 10:06 is returned as it is.
        /// </summary>
        private const int RefreshTime = 5;
        /// <summary>
        /// Refresh is attempted at most three times. The waits between attempts start at 300 ms and
        /// double, so they are 300 ms and then 600 ms, with no wait after the last attempt.
        /// </summary>
        private const int RefreshRetryMaxAttempts = 3;
        private const int RefreshRetryInitialBackoffMs = 300;
        private const string TokenCacheKey = "Token";
        /// <summary>
        /// The two last-login keys outlive the token entry during recovery, because
        /// TryReAuthenticateForRecovery removes only TokenCacheKey. That is how the re-login is
        /// compared with the previous account. Logout removes all three keys.
        /// </summary>
        private const string LastSuccessfulLoginUsernameCacheKey = "LastSuccessfulLoginUsername";
        private const string LastSuccessfulLoginSubjectCacheKey = "LastSuccessfulLoginSubject";
        /// <summary>
        /// Static, so the wait for refresh retries and any recovery dialogs shown inside
        /// GetTokenInfo blocks every other caller. Those callers queue behind it, which is why
        /// AbortIfRecoveryCloseRequested runs first once they get in.
        /// </summary>
        private static readonly object Lock = new object();
        // Entries stay until removed: a token evicted under memory pressure would send the user
        // into recovery.
        private static readonly System.Runtime.Caching.CacheItemPolicy KeepPolicy =
            new System.Runtime.Caching.CacheItemPolicy { Priority = System.Runtime.Caching.CacheItemPriority.NotRemovable };

        private readonly OidcClient.OidcClient _client;
        /// <summary>
        /// Written only through Set with KeepPolicy and read by casting, so each key always holds
        /// the type its getter expects: CachedTokenData for the token, and a string for the two
        /// identity keys.
        /// </summary>
        private readonly System.Runtime.Caching.MemoryCache _cache;
        private readonly ILogger _logger;
        /// <summary>
        /// Created on the first login and reused afterwards. It completes whichever
        /// TaskCompletionSource is currently set as its target.
        /// </summary>
        private OAuthCallbackReceiver _callbackReceiver;
        /// <summary>
        /// The cancellation source of the async login in progress, guarded by _loginLock. A new
        /// PerformLoginAsync cancels and replaces it, and CancelPendingLogin cancels it and sets it
        /// to null.
        /// </summary>
        private CancellationTokenSource _currentLoginCts;
        /// <summary>
        /// Volatile because it is set and cleared outside the static lock, for example by
        /// ProcessLoginResult on a login continuation, and read inside GetTokenInfo.
        /// </summary>
        private volatile bool _recoveryCloseRequested;
        private readonly object _loginLock = new object();

        #endregion

        #region Factory

        /// <summary>
        /// Lazy with the default thread-safe mode, so the first access to Value builds the single
        /// shared client from a default AuthConfiguration, and later accesses return that same
        /// instance.
        /// </summary>
        public static Lazy<IIdamClient> Factory =
            new Lazy<IIdamClient>(() =>
                new AuthClient(new AuthConfiguration(),
                    LogManager.GetCurrentClassLogger()));

        #endregion

        #region Constructor

        public AuthClient(IAuthConfiguration configuration, ILogger logger)
        {
            _logger = logger;

            var options = new OidcClientOptions
            {
                Authority = $"https://{configuration.Authority}",
                ClientId = configuration.ClientId,
                RedirectUri = configuration.RedirectUri.ToString(),
                Scope = configuration.Scope,
                ClientSecret = configuration.ClientSecret,
                Browser = new SystemBrowser(configuration.Resources)
            };

            _client = new OidcClient.OidcClient(options);
            _cache = new System.Runtime.Caching.MemoryCache("AuthClient");
        }

        #endregion

        #region Properties

        public bool IsMfaSmsEnabled { get; set; }

        #endregion

        #region Public Methods

        public void ClearUserTokensExcept(string userId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asks the identity provider, through the browser, to end the web session, sending the
        /// cached id_token as the hint. It reads the token entry but leaves it in place; Logout
        /// removes it afterwards. With no cached token it does nothing. Every exception is logged
        /// and swallowed, so a failed sign-out never stops the caller.
        /// </summary>
        public void EndSession()
        {
            string idTokenHint;

            try
            {
                var cachedToken =
                    (CachedTokenData)_cache.Get(TokenCacheKey);
                if (cachedToken == null)
                {
                    return;
                }

                idTokenHint = cachedToken.IdentityToken;

                // An empty hint is only logged; the end-session request is still sent.
                if (string.IsNullOrEmpty(idTokenHint))
                {
                    _logger.Warning(
                        "EndSession called without a cached id_token; browser session termination is best-effort.");
                }

                // RunSync blocks the calling thread until the browser invocation task finishes.
                var logoutResult =
                    AsyncHelpers.RunSync(() => _client.LogoutAsync(idTokenHint));
                if (logoutResult == null)
                {
                    _logger.Warning("EndSession: OIDC end-session returned no result.");
                    return;
                }

                if (logoutResult.IsError)
                {
                    _logger.Warning(
                        "EndSession: OIDC end-session browser invocation reported an error. Error={0}",
                        logoutResult.Error ?? "<unknown>");
                    return;
                }

                _logger.Information("EndSession: OIDC end-session browser invocation succeeded.");
            }
            catch (Exception ex)
            {
                _logger.ErrorException("Error occurred in EndSession.", ex);
            }
        }

        /// <summary>
        /// Under the static lock this returns the cached access token, or a refreshed one when it
        /// is within RefreshTime of expiry, with hasRefreshedToken set to true only when this call
        /// refreshed it. A missing token, a missing refresh token or a failed refresh with no
        /// usable fallback all lead into RecoverFromTokenIssue. That method either returns a token
        /// from an interactive re-login or throws HuxleySessionTimeoutException.
        /// </summary>
        public ITokenInfo GetTokenInfo()
        {
            lock (Lock)
            {
                AbortIfRecoveryCloseRequested();

                var hasRefreshedToken = false;

                var cachedToken = (CachedTokenData)_cache.Get(TokenCacheKey);

                if (cachedToken == null)
                {
                    return RecoverFromTokenIssue();
                }

                IAccessToken accessToken;
                string subject;

                // For example, a token expiring at 10:04 checked at 10:00 goes through refresh,
                // because 10:05 is later than 10:04.
                if (cachedToken.AccessTokenExpiration <=
                    DateTime.Now.AddMinutes(RefreshTime))
                {
                    if (string.IsNullOrEmpty(cachedToken.RefreshToken))
                    {
                        return RecoverFromTokenIssue();
                    }

                    var result = RefreshTokenWithRetry(cachedToken.RefreshToken);
                    // Failure is a null result, a non-null Error or IsError. The same three
                    // conditions decide success inside RefreshTokenWithRetry.
                    if (result == null || result.Error != null || result.IsError)
                    {
                        _logger.Error("Auth: Token refresh failed. Error={0}, Description={1}",
                            NullToPlaceholder(result?.Error),
                            NullToPlaceholder(result?.ErrorDescription));
                        // A refresh is attempted up to RefreshTime minutes early, so the old token
                        // can still be valid. For example, a failed refresh at 10:00 on a token
                        // that expires at 10:04 still returns that token, because it has more than
                        // 30 seconds left.
                        var fallbackToken = TryUseFallbackCachedToken();
                        if (fallbackToken != null)
                        {
                            return fallbackToken;
                        }

                        return RecoverFromTokenIssue();
                    }

                    // The cached object is updated in place and then stored again, so the refresh
                    // token, id_token and user claims carry over unless the server sends new ones.
                    cachedToken.AccessToken = result.AccessToken;
                    // If the server does not send a new refresh token, the old one is kept and
                    // used for the next refresh.
                    if (!string.IsNullOrWhiteSpace(result.RefreshToken))
                    {
                        cachedToken.RefreshToken = result.RefreshToken;
                    }
                    cachedToken.AccessTokenExpiration = result.AccessTokenExpiration;
                    // A renewed id_token replaces the old one, so EndSession sends a current hint.
                    cachedToken.IdentityToken = result.IdentityToken ?? cachedToken.IdentityToken;
                    _cache.Set(TokenCacheKey, cachedToken, KeepPolicy);
                    _logger.Information("Auth: Token refresh succeeded. ExpiresAtUtc={0:O}",
                        cachedToken.AccessTokenExpiration.UtcDateTime);

                    accessToken = new IdamAccessToken(result.AccessToken, cachedToken.RefreshToken);
                    // The subject is the "sub" claim, or an empty string when there are no user
                    // claims or no such claim.
                    subject = cachedToken.User?.FindFirst("sub")?.Value ?? string.Empty;
                    hasRefreshedToken = true;
                }
                else
                {
                    accessToken = new IdamAccessToken(cachedToken.AccessToken, cachedToken.RefreshToken);
                    subject = cachedToken.User?.FindFirst("sub")?.Value ?? string.Empty;
                }

                return new IdamTokenInfo(accessToken, subject, hasRefreshedToken);
            }
        }

        /// <summary>
        /// Calls RefreshTokenAsync up to RefreshRetryMaxAttempts times and returns the first result
        /// that has no error. After three failures it returns the last result, which may be null,
        /// and the caller treats that as failure. The sleeps run on the calling thread while it
        /// holds the static lock, so other callers wait through them as well.
        /// </summary>
        private RefreshTokenResult RefreshTokenWithRetry(string refreshToken)
        {
            RefreshTokenResult lastResult = null;
            var backoffMs = RefreshRetryInitialBackoffMs;

            for (var attempt = 1; attempt <= RefreshRetryMaxAttempts; attempt++)
            {
                lastResult = AsyncHelpers.RunSync(() => _client.RefreshTokenAsync(refreshToken));

                if (lastResult != null &&
                    !lastResult.IsError &&
                    string.IsNullOrWhiteSpace(lastResult.Error))
                {
                    return lastResult;
                }

                if (attempt < RefreshRetryMaxAttempts)
                {
                    Thread.Sleep(backoffMs);
                    backoffMs *= 2;
                }
            }

            return lastResult;
        }

        /// <summary>
        /// Returns the cached token as it is, but only while it has an access token and more than
        /// 30 seconds left. Otherwise it returns null and the caller goes on to recovery. The flag
        /// reports false because nothing was renewed.
        /// </summary>
        private ITokenInfo TryUseFallbackCachedToken()
        {
            var cachedToken = (CachedTokenData)_cache.Get(TokenCacheKey);
            if (cachedToken == null ||
                string.IsNullOrWhiteSpace(cachedToken.AccessToken) ||
                cachedToken.AccessTokenExpiration <= DateTime.Now.AddSeconds(30))
            {
                _logger.Warning("[Auth] Fallback cached token unavailable.");
                return null;
            }

            var subject = cachedToken.User?.FindFirst("sub")?.Value ?? string.Empty;
            var accessToken = new IdamAccessToken(cachedToken.AccessToken, cachedToken.RefreshToken);
            _logger.Warning("[Auth] Token refresh failed but fallback cached token accepted.");
            return new IdamTokenInfo(accessToken, subject, false);
        }

        /// <summary>
        /// Makes null, empty or whitespace values visible in log lines as "&lt;empty&gt;".
        /// </summary>
        private static string NullToPlaceholder(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "<empty>" : value;
        }

        /// <summary>
        /// Synchronous login. A cached token is accepted whenever its user has a "username" claim,
        /// and its expiry is not checked here. Otherwise the entry is dropped and a full browser
        /// login runs, and its result decides the returned username, or null on any failure.
        /// </summary>
        public string Login(bool isInteractive = false, string loginHint = null)
        {
            _logger.Information("[Auth] Login started. IsInteractive={0}", isInteractive);

            var cached = (CachedTokenData)_cache.Get(TokenCacheKey);
            if (cached != null)
            {
                var username = RetrieveCurrentUsername(cached);
                if (!string.IsNullOrEmpty(username))
                {
                    _logger.Information("[Auth] Login succeeded. Source=Cache");
                    CacheLastSuccessfulLoginIdentity(username, cached.User?.FindFirst("sub")?.Value);
                    return username;
                }

                // Dropped before the browser login so that a failed login does not leave an entry
                // that has no username behind.
                _cache.Remove(TokenCacheKey);
            }

            var loginResult = PerformLogin();
            return ProcessLoginResult(loginResult);
        }

        /// <summary>
        /// Async form of Login, following the same cache rule. The cancellation token is linked
        /// into PerformLoginAsync, so either the caller or CancelPendingLogin can stop the browser
        /// wait.
        /// </summary>
        public async Task<string> LoginAsync(bool isInteractive = false, string loginHint = null,
            CancellationToken cancellationToken = default)
        {
            _logger.Information("[Auth] Login started. IsInteractive={0}", isInteractive);

            var cached = (CachedTokenData)_cache.Get(TokenCacheKey);
            if (cached != null)
            {
                var username = RetrieveCurrentUsername(cached);
                if (!string.IsNullOrEmpty(username))
                {
                    _logger.Information("[Auth] Login succeeded. Source=Cache");
                    CacheLastSuccessfulLoginIdentity(username, cached.User?.FindFirst("sub")?.Value);
                    return username;
                }

                _logger.Warning(
                    "[Auth] Cached token invalid, discarding and proceeding with full login. Reason=UsernameNotFoundInCache");
                _cache.Remove(TokenCacheKey);
            }

            var loginResult = await PerformLoginAsync(cancellationToken);
            return ProcessLoginResult(loginResult);
        }

        /// <summary>
        /// Turns a login result into the returned username, or null. The token is cached only when
        /// the result has no error and its user carries a "username" claim. Only on that success is
        /// the recovery abort flag cleared, the last identity recorded and the email saved as the
        /// next login hint.
        /// </summary>
        private string ProcessLoginResult(LoginResult result)
        {
            if (result == null)
            {
                _logger.Error("[Auth] Login failed. Reason=NullResult");
                return null;
            }

            if (result.IsError)
            {
                _logger.Error("[Auth] Login failed. Reason=ResultError Error={0} ErrorDescription={1}",
                    NullToPlaceholder(result.Error), NullToPlaceholder(result.ErrorDescription));
                return null;
            }

            var cachedTokenData = new CachedTokenData
            {
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                IdentityToken = result.IdentityToken,
                AccessTokenExpiration = result.AccessTokenExpiration,
                User = result.User
            };

            var username = RetrieveCurrentUsername(cachedTokenData);
            if (string.IsNullOrEmpty(username))
            {
                _logger.Error("[Auth] Login failed. Reason=UsernameNotFoundInToken HasAccessToken={0}",
                    !string.IsNullOrWhiteSpace(result.AccessToken));
                return null;
            }

            _cache.Set(TokenCacheKey, cachedTokenData, KeepPolicy);
            // A successful login lifts the abort on queued token requests. Recovery sets it again
            // right after the login when the account turns out to be a different one.
            _recoveryCloseRequested = false;
            CacheLastSuccessfulLoginIdentity(username, cachedTokenData.User?.FindFirst("sub")?.Value);
            // User is not null here: a null User gives an empty username, and that case has
            // already returned above.
            var email = result.User.FindFirst("email")?.Value;
            if (!string.IsNullOrWhiteSpace(email))
            {
                SsoLoginHintStorage.SetLastLoginEmail(email);
            }

            _logger.Information("[Auth] Login succeeded. Source=Login");

            return username;
        }

        /// <summary>
        /// Runs the browser login on a thread-pool task and keeps the calling thread's message loop
        /// running every 50 ms until the task ends, so the calling window stays responsive during
        /// the wait. Cancellation and exceptions become error LoginResults, so ProcessLoginResult
        /// handles them as ordinary failures. The cancellation source is local, so
        /// CancelPendingLogin does not reach this login.
        /// </summary>
        private LoginResult PerformLogin()
        {
            EnsureCallbackReceiverCreated();

            var cts = new CancellationTokenSource();

            var callbackTcs = new TaskCompletionSource<string>();

            try
            {
                // The target is set before the login starts, so the redirect that the browser
                // delivers completes this login's task source.
                _callbackReceiver.SetCallbackTarget(callbackTcs);

                var task = Task.Run(async () =>
                {
                    try
                    {
                        return await _client.LoginAsync(callbackTcs, cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        _logger.Information("[Auth] Login cancelled.");
                        return new LoginResult("Login was cancelled");
                    }
                    catch (Exception ex)
                    {
                        return new LoginResult(ex.Message);
                    }
                });

                while (!task.IsCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                // Reports a faulted task by the message of its first inner exception rather than
                // letting task.Result throw an AggregateException.
                if (task.IsFaulted && task.Exception != null)
                {
                    var inner = task.Exception.InnerException ?? task.Exception;
                    return new LoginResult(inner.Message);
                }

                return task.Result;
            }
            finally
            {
                // Clearing the target in finally means a late redirect cannot complete the task
                // source of a login that has already finished.
                _callbackReceiver.ClearCallbackTarget();
                cts.Dispose();
            }
        }

        /// <summary>
        /// Only one async login is active at a time. Starting one cancels the previous login's
        /// source, so a still-waiting earlier login ends with a "Login was cancelled" result. The
        /// linked token lets either the caller's token or CancelPendingLogin cancel this login.
        /// Every exception is turned into an error LoginResult rather than thrown.
        /// </summary>
        private async Task<LoginResult> PerformLoginAsync(CancellationToken cancellationToken)
        {
            EnsureCallbackReceiverCreated();

            CancellationTokenSource linkedCts = null;

            var callbackTcs = new TaskCompletionSource<string>();

            try
            {
                lock (_loginLock)
                {
                    if (_currentLoginCts != null)
                    {
                        _currentLoginCts.Cancel();
                        _currentLoginCts.Dispose();
                    }

                    _currentLoginCts = new CancellationTokenSource();
                    linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_currentLoginCts.Token, cancellationToken);
                }

                // The receiver's target is replaced, so from here on a redirect completes this
                // login's task source and no longer the previous one.
                _callbackReceiver.SetCallbackTarget(callbackTcs);

                return await _client.LoginAsync(callbackTcs, linkedCts.Token);
            }
            catch (OperationCanceledException)
            {
                _logger.Information("[Auth] Login cancelled.");
                return new LoginResult("Login was cancelled");
            }
            catch (Exception ex)
            {
                return new LoginResult(ex.Message);
            }
            finally
            {
                _callbackReceiver.ClearCallbackTarget();
                // Only the linked source is disposed. _currentLoginCts stays set until the next
                // login replaces it or CancelPendingLogin clears it.
                linkedCts?.Dispose();
            }
        }

        private void EnsureCallbackReceiverCreated()
        {
            if (_callbackReceiver != null)
            {
                return;
            }

            _callbackReceiver = new OAuthCallbackReceiver();
        }

        /// <summary>
        /// Cancels any pending async login, optionally ends the browser session, and then removes
        /// the token and the last-login identity. EndSession has to run before the token entry is
        /// removed, because it reads the id_token hint from that entry. All exceptions are logged
        /// and swallowed.
        /// </summary>
        public void Logout(bool revokeWebSession = false, string source = null)
        {
            try
            {
                CancelPendingLogin();
                _logger.Information("[Auth] Logout started. RevokeWebSession={0} Source={1}",
                    revokeWebSession, NullToPlaceholder(source));
                if (revokeWebSession)
                {
                    _logger.Information("Explicit logout: revoking web session via EndSession.");
                    EndSession();
                }

                _cache.Remove(TokenCacheKey);
                _cache.Remove(LastSuccessfulLoginUsernameCacheKey);
                _cache.Remove(LastSuccessfulLoginSubjectCacheKey);
            }
            catch (Exception ex)
            {
                _logger.ErrorException("Error occurred in Logout.", ex);
            }
        }

        /// <summary>
        /// Does nothing when no async login is pending. The source is set to null after disposal,
        /// so a second call, or the next PerformLoginAsync, does not cancel it again.
        /// </summary>
        public void CancelPendingLogin()
        {
            lock (_loginLock)
            {
                if (_currentLoginCts != null)
                {
                    _currentLoginCts.Cancel();
                    _currentLoginCts.Dispose();
                    _currentLoginCts = null;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Blank values are skipped and leave the earlier entry in place. For example, a login
        /// whose token has no "sub" claim keeps the subject of the previous login, and recovery
        /// then compares against that subject.
        /// </summary>
        private void CacheLastSuccessfulLoginIdentity(string username, string subject)
        {
            if (!string.IsNullOrWhiteSpace(username))
            {
                _cache.Set(LastSuccessfulLoginUsernameCacheKey, username, KeepPolicy);
            }

            if (!string.IsNullOrWhiteSpace(subject))
            {
                _cache.Set(LastSuccessfulLoginSubjectCacheKey, subject, KeepPolicy);
            }
        }

        /// <summary>
        /// Reads the claim typed "username". It returns an empty string when there are no claims,
        /// when the claim is absent, or when the lookup throws, and that last case is logged. Every
        /// caller treats an empty result as "no usable login".
        /// </summary>
        private string RetrieveCurrentUsername(CachedTokenData cached)
        {
            try
            {
                return cached.User?.FindFirst(c => c.Type == "username")?.Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                _logger.ErrorException("[AuthClient] Error retrieve current username from cache", ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Once the user has chosen to close the file, or has signed in again as another account,
        /// token requests that were queued behind the lock fail while that file is still open. The
        /// flag is cleared as soon as no file is open, or by a successful login.
        /// </summary>
        private void AbortIfRecoveryCloseRequested()
        {
            if (!_recoveryCloseRequested)
            {
                return;
            }

            if (HasOpenCompanyFile())
            {
                throw new HuxleySessionTimeoutException(
                    "[AuthClient.GetTokenInfo] Aborting queued token request after user chose to close the file during recovery.");
            }

            _recoveryCloseRequested = false;
        }

        /// <summary>
        /// Runs inside GetTokenInfo's lock. Without an open company file, or without a recorded
        /// previous username, it logs out, forces the file closed and throws at once. Otherwise it
        /// loops on the prompt. Choosing to close the file or cancelling the browser sign-in logs
        /// out and throws. A failed sign-in shows the prompt again. A successful sign-in as the
        /// same account returns the new token. A different account throws from
        /// TryReAuthenticateForRecovery. Each outcome is reported to telemetry when that is
        /// enabled.
        /// </summary>
        private ITokenInfo RecoverFromTokenIssue()
        {
            if (!HasOpenCompanyFile())
            {
                HandleUserRequestedLogoutAfterRecoveryFailure();
                throw new HuxleySessionTimeoutException(
                    "[AuthClient.GetTokenInfo] Refresh recovery skipped without company file.");
            }

            var telemetryContext = CaptureRecoveryTelemetryContext();
            TrackRecoveryOutcome("RefreshRecoveryEntered", telemetryContext);

            // The prompt names the previous account and the re-login is checked against it, so
            // with no recorded username the user is logged out instead of being asked.
            if (string.IsNullOrWhiteSpace(GetLastSuccessfulLoginUsername()))
            {
                TrackRecoveryOutcome("RefreshRecoveryLoggedOut", telemetryContext);
                HandleUserRequestedLogoutAfterRecoveryFailure();
                throw new HuxleySessionTimeoutException(
                    "[AuthClient.GetTokenInfo] Refresh recovery aborted without a known previous account.");
            }

            while (true)
            {
                if (PromptForRefreshRecoveryAction() != RecoveryAction.ReAuthenticate)
                {
                    TrackRecoveryOutcome("RefreshRecoveryLoggedOut", telemetryContext);
                    HandleUserRequestedLogoutAfterRecoveryFailure();
                    throw new HuxleySessionTimeoutException(
                        "[AuthClient.GetTokenInfo] User signed out after token recovery prompt.");
                }

                var recoveryResult = TryReAuthenticateForRecovery(telemetryContext);
                if (recoveryResult.WasCancelledByUser)
                {
                    TrackRecoveryOutcome("RefreshRecoveryLoggedOut", telemetryContext);
                    HandleUserRequestedLogoutAfterRecoveryFailure();
                    throw new HuxleySessionTimeoutException(
                        "[AuthClient.GetTokenInfo] User cancelled re-authentication during refresh recovery.");
                }

                // A failed attempt has no retry limit; the loop ends only on a successful sign-in,
                // a choice to close the file, a cancellation or a thrown exception.
                if (recoveryResult.Token == null)
                {
                    continue;
                }

                TrackRecoveryOutcome("RefreshRecoveryReAuthenticated", telemetryContext);
                return recoveryResult.Token;
            }
        }

        private static bool HasOpenCompanyFile()
        {
            return GetActiveParentFormWithCompanyFile() != null;
        }

        /// <summary>
        /// Shows the sign-back-in prompt on the MDI host's thread. Anything other than Yes,
        /// including the No fallback used when the dialog cannot be shown or throws, counts as a
        /// choice to log out.
        /// </summary>
        private RecoveryAction PromptForRefreshRecoveryAction()
        {
            var choice = RunOnMdiThread(() =>
            {
                var buttons = new List<ModalDialogButton>
                {
                    new ModalDialogButton
                    {
                        Text = Languages.RefreshRecovery_SignInButton,
                        DialogResult = DialogResult.Yes,
                        IsDefaultButton = true
                    },
                    new ModalDialogButton
                    {
                        Text = Languages.RefreshRecovery_CloseFileButton,
                        DialogResult = DialogResult.No,
                        IsCancelButton = true
                    }
                };

                var body = new List<BodyItem>
                {
                    new BodyItem
                    {
                        Paragraph = $"Sign back in as {GetCurrentCachedAccountDisplayName()} to keep working."
                    },
                    new BodyItem
                    {
                        Paragraph = Languages.RefreshRecovery_SignedOutDetail
                    }
                };

                var messageBox = XMessageBox.GetMessageBox();
                if (messageBox is Form dialog)
                {
                    // Hiding the window's control box removes its close button, so the user has to
                    // choose one of the two buttons.
                    dialog.ControlBox = false;
                }

                return messageBox.ShowDialogCore(
                    Languages.RefreshRecovery_SignedOutTitle,
                    body,
                    buttons,
                    MessageBoxImage.OldLogo);
            }, DialogResult.No);

            return choice == DialogResult.Yes ? RecoveryAction.ReAuthenticate : RecoveryAction.Logout;
        }

        /// <summary>
        /// Runs one interactive re-login for recovery and reports the outcome. A null Token
        /// together with a false cancel flag means the attempt failed and the prompt is shown
        /// again. Switching to a different account throws HuxleySessionTimeoutException after the
        /// open file is closed. OAuth and unexpected exceptions are logged and count as a failed
        /// attempt.
        /// </summary>
        private RecoveryReAuthenticationResult TryReAuthenticateForRecovery(
            RecoveryTelemetryContext telemetryContext)
        {
            var result =
                new RecoveryReAuthenticationResult();

            try
            {
                // The previous identity is read before the login, because ProcessLoginResult
                // overwrites these entries with the new account.
                var previousAuthenticatedSubject = GetLastSuccessfulLoginSubject();
                var previousAuthenticatedUsername = GetLastSuccessfulLoginUsername();

                // Without this removal, LoginAsync would find the old entry and return its
                // username without opening the browser.
                _cache.Remove(TokenCacheKey);

                var loginCts = new CancellationTokenSource();
                // LoginAsync is started on this thread and runs until its first await before
                // ShowRecoveryLoginProgressDialog is entered.
                var loginTask = LoginAsync(true, null, loginCts.Token);
                // Blocks until the login task finishes or the user cancels. The next line then
                // waits for a finished task only: a cancelled login still has steps to run on this
                // (UI) thread, so waiting for it here would hang.
                var cancelledByUser = ShowRecoveryLoginProgressDialog(loginTask, loginCts);

                var username = cancelledByUser ? null : loginTask.GetAwaiter().GetResult();

                if (cancelledByUser)
                {
                    result.WasCancelledByUser = true;
                    return result;
                }

                if (string.IsNullOrWhiteSpace(username))
                {
                    return result;
                }

                var cachedToken = (CachedTokenData)_cache.Get(TokenCacheKey);
                if (cachedToken == null || string.IsNullOrWhiteSpace(cachedToken.AccessToken))
                {
                    return result;
                }

                var newAuthenticatedSubject = cachedToken.User?.FindFirst("sub")?.Value ?? string.Empty;
                var newAuthenticatedUsername = RetrieveCurrentUsername(cachedToken);
                // For example, a previous subject "abc" and a new subject "ABC" count as the same
                // account. If either subject is blank, the usernames are compared instead.
                var isSameAccount = !IsRecoveryAccountMismatch(
                    previousAuthenticatedSubject,
                    newAuthenticatedSubject,
                    previousAuthenticatedUsername,
                    newAuthenticatedUsername);

                if (!isSameAccount)
                {
                    // The login just lifted the abort; it is set again, because the file opened
                    // as the previous account is closed.
                    _recoveryCloseRequested = true;
                    TrackRecoveryOutcome("RefreshRecoveryLoggedOut", telemetryContext);
                    UpdateCloudLoggedInUsername(newAuthenticatedUsername);
                    TryForceCloseOpenCompanyFile();
                    throw new HuxleySessionTimeoutException(
                        "[AuthClient.GetTokenInfo] Recovery re-authenticated with a different account. Company file is forced back to welcome screen.");
                }

                // Clears the company file authentication cache so that its sessions are rebuilt
                // with the new token.
                RebuildCompanyFileSessionForNewToken();

                var refreshedToken = new IdamAccessToken(
                    cachedToken.AccessToken,
                    cachedToken.RefreshToken);

                var subject = cachedToken.User?.FindFirst("sub")?.Value ?? string.Empty;
                result.Token = new IdamTokenInfo(refreshedToken, subject, false);

                return result;
            }
            catch (HuxleySessionTimeoutException)
            {
                throw;
            }
            catch (OAuthException ex)
            {
                _logger.WarningException(
                    "[RecoveryReAuth] Path=OAuthException. Interactive re-authentication failed during token refresh recovery.",
                    ex);
                return result;
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[RecoveryReAuth] Path=UnexpectedException. Unexpected error during token refresh recovery re-authentication.",
                    ex);
                return result;
            }
        }

        /// <summary>
        /// Shows a modal "not signed in yet" dialog while the browser login runs, and returns true
        /// only when the user pressed Cancel Login. Completion of the login closes the dialog
        /// through a continuation, and the flag set by that continuation keeps such a close from
        /// counting as a cancel. A null task, a message box that cannot be shown, or an exception
        /// returns false.
        /// </summary>
        private bool ShowRecoveryLoginProgressDialog(
            Task<string> loginTask,
            CancellationTokenSource cancellationTokenSource)
        {
            if (loginTask == null)
            {
                return false;
            }

            return RunOnMdiThread(() =>
            {
                var body = new List<BodyItem>
                {
                    new BodyItem
                    {
                        Paragraph = "Complete the sign-in steps in your browser."
                    },
                    new BodyItem
                    {
                        Paragraph = "Then click 'Open' on the browser to launch AccountRight."
                    },
                    new BodyItem
                    {
                        Paragraph = "Need help? Read this support article",
                        Links = new List<LinkItem>
                        {
                            new LinkItem
                            {
                                LinkText = "support article",
                                LinkAction = () =>
                                {
                                    try
                                    {
                                        Process.Start(new ProcessStartInfo
                                        {
                                            FileName =
                                                "https://support.example/open-a-company-file?productview=Browser",
                                            UseShellExecute = true
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        _logger.WarningException(
                                            "[AuthClient] Unable to open recovery support article link.", ex);
                                    }
                                }
                            }
                        }
                    }
                };

                var buttons = new List<ModalDialogButton>
                {
                    new ModalDialogButton
                    {
                        Text = "Cancel Login",
                        DialogResult = DialogResult.Cancel,
                        IsDefaultButton = true,
                        IsCancelButton = true
                    }
                };

                var messageBox = XMessageBox.GetMessageBox();
                var messageBoxForm = messageBox as Form;
                var dialogClosedByLoginCompletion = false;

                if (messageBoxForm != null)
                {
                    messageBoxForm.ControlBox = false;

                    // The continuation runs on the current synchronization context, which is the
                    // dialog's UI thread, so Close is called on the thread that owns the form. The
                    // flag is set before Close, so the check after ShowDialogCore sees it. When
                    // the message box is not a Form, nothing closes it automatically.
                    loginTask.ContinueWith(_ =>
                    {
                        dialogClosedByLoginCompletion = true;
                        if (!messageBoxForm.IsDisposed)
                        {
                            messageBoxForm.Close();
                        }
                    }, CancellationToken.None, TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext());
                }

                var dialogResult = messageBox.ShowDialogCore(
                    "You're not signed in yet",
                    body,
                    buttons,
                    MessageBoxImage.OldLogo);

                // A close caused by login completion can also report Cancel; the flag separates
                // that case from a real press of the button.
                var explicitUserCancel = dialogResult == DialogResult.Cancel && !dialogClosedByLoginCompletion;

                if (explicitUserCancel)
                {
                    // Cancels the local source and the current async login source, and both are
                    // linked into the login's token.
                    cancellationTokenSource?.Cancel();
                    CancelPendingLogin();
                }

                return explicitUserCancel;
            }, false);
        }

        /// <summary>
        /// The flag is set first, so token requests queued behind the static lock fail while the
        /// file is still open. Then the tokens are cleared, the cloud state is marked signed out,
        /// and the file is closed.
        /// </summary>
        private void HandleUserRequestedLogoutAfterRecoveryFailure()
        {
            _recoveryCloseRequested = true;
            Logout();
            ClearCloudLoggedInState();
            TryForceCloseOpenCompanyFile();
        }

        /// <summary>
        /// Marks the presenter for a forced logout, then closes the company file. When the form has
        /// a handle, the close is posted to the form's thread with BeginInvoke and does not run
        /// before this method returns. Failures are logged and not thrown.
        /// </summary>
        private void TryForceCloseOpenCompanyFile()
        {
            try
            {
                var activeParentForm = GetActiveParentFormWithCompanyFile();
                if (activeParentForm == null)
                {
                    return;
                }

                activeParentForm.UIViewPresenter?.SetForcedCompanyLogout();

                if (activeParentForm is Form parentFormControl && parentFormControl.IsHandleCreated)
                {
                    parentFormControl.BeginInvoke(new MethodInvoker(() =>
                    {
                        activeParentForm.UIViewPresenter?.InvokeForceCompanyLogout();
                    }));
                    return;
                }

                activeParentForm.UIViewPresenter?.InvokeForceCompanyLogout();
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to force close active company file during refresh recovery logout.",
                    ex);
            }
        }

        /// <summary>
        /// Prefers an MDI container whose presenter has an active company file, and otherwise takes
        /// any open IParentForm that has one. It returns null when none is found or when
        /// enumerating the open forms throws.
        /// </summary>
        private static IParentForm GetActiveParentFormWithCompanyFile()
        {
            try
            {
                var mdiParentForm = Application.OpenForms.Cast<Form>()
                    .Where(form => form.IsMdiContainer)
                    .Select(form => form as IParentForm)
                    .FirstOrDefault(parent => parent?.UIViewPresenter?.ActiveCompanyFile != null);
                if (mdiParentForm != null)
                {
                    return mdiParentForm;
                }

                return Application.OpenForms.Cast<Form>()
                    .OfType<IParentForm>()
                    .FirstOrDefault(parent => parent.UIViewPresenter?.ActiveCompanyFile != null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Subjects take precedence: when both are present, only they decide, even if the usernames
        /// differ. Otherwise the usernames are compared if both are present. When neither pair is
        /// complete the result is false, which is treated as the same account. Both comparisons
        /// ignore case.
        /// </summary>
        private static bool IsRecoveryAccountMismatch(
            string previousSubject,
            string currentSubject,
            string previousUsername,
            string currentUsername)
        {
            if (!string.IsNullOrWhiteSpace(previousSubject) && !string.IsNullOrWhiteSpace(currentSubject))
            {
                return !string.Equals(previousSubject, currentSubject, StringComparison.OrdinalIgnoreCase);
            }

            if (!string.IsNullOrWhiteSpace(previousUsername) && !string.IsNullOrWhiteSpace(currentUsername))
            {
                return !string.Equals(previousUsername, currentUsername, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Runs action on the thread of the first MDI container that has a window handle, using a
        /// synchronous Invoke when called from another thread. When there is no such host, or when
        /// already on its thread, it runs directly. Any exception, including one thrown by action,
        /// returns fallbackValue.
        /// </summary>
        private static T RunOnMdiThread<T>(Func<T> action, T fallbackValue)
        {
            if (action == null)
            {
                return fallbackValue;
            }

            try
            {
                var activeMdiHost = Application.OpenForms.Cast<Form>()
                    .FirstOrDefault(form => form.IsMdiContainer && form.IsHandleCreated);

                if (activeMdiHost != null && activeMdiHost.InvokeRequired)
                {
                    // Invoke returns object for any delegate, so the Func<T> result is cast back
                    // to T.
                    return (T)activeMdiHost.Invoke(action);
                }

                return action();
            }
            catch
            {
                return fallbackValue;
            }
        }

        private string GetLastSuccessfulLoginUsername()
        {
            return _cache.Get(LastSuccessfulLoginUsernameCacheKey) as string ?? string.Empty;
        }

        private string GetLastSuccessfulLoginSubject()
        {
            return _cache.Get(LastSuccessfulLoginSubjectCacheKey) as string ?? string.Empty;
        }

        /// <summary>
        /// Name shown in the recovery prompt, taken in this order: the last successful username,
        /// then the cached token's "username" claim, then its "email" claim, then its "sub" claim,
        /// and finally "&lt;unknown&gt;".
        /// </summary>
        private string GetCurrentCachedAccountDisplayName()
        {
            var cachedLastUsername = GetLastSuccessfulLoginUsername();
            if (!string.IsNullOrWhiteSpace(cachedLastUsername))
            {
                return cachedLastUsername;
            }

            var cachedToken = (CachedTokenData)_cache.Get(TokenCacheKey);
            if (cachedToken == null)
            {
                return "<unknown>";
            }

            var username = RetrieveCurrentUsername(cachedToken);
            if (!string.IsNullOrWhiteSpace(username))
            {
                return username;
            }

            var email = cachedToken.User?.FindFirst("email")?.Value;
            if (!string.IsNullOrWhiteSpace(email))
            {
                return email;
            }

            var subject = cachedToken.User?.FindFirst("sub")?.Value;
            return string.IsNullOrWhiteSpace(subject) ? "<unknown>" : subject;
        }

        private void RebuildCompanyFileSessionForNewToken()
        {
            try
            {
                AuthenticationCache.Instance.ClearCompanyFileCache();
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to clear company file session cache for rebuild after recovery re-authentication.",
                    ex);
            }
        }

        /// <summary>
        /// Marks the application of the form with a company file, or else of the first MDI parent
        /// form, as not logged into the cloud, clears its cloud username, and publishes a
        /// LogOutEvent for the status bar. Errors are logged and not thrown.
        /// </summary>
        private void ClearCloudLoggedInState()
        {
            try
            {
                var activeParentForm = GetActiveParentFormWithCompanyFile()
                    ?? Application.OpenForms.Cast<Form>().Where(form => form.IsMdiContainer).OfType<IParentForm>().FirstOrDefault();

                if (activeParentForm?.Application != null)
                {
                    activeParentForm.Application.LoggedIntoCloud = false;
                    if (activeParentForm.Application.CloudContext != null)
                    {
                        activeParentForm.Application.CloudContext.LoggedInMyUsername = string.Empty;
                    }
                }

                PublishLogOutEventForStatusBar(activeParentForm);
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to clear cloud logged-in state during refresh recovery logout.",
                    ex);
            }
        }

        /// <summary>
        /// Publishes on the form's thread with BeginInvoke when called from another thread, and
        /// otherwise inline. Nothing is published when no global event publisher can be resolved.
        /// </summary>
        private void PublishLogOutEventForStatusBar(IParentForm parentForm)
        {
            try
            {
                var eventPublisher = ResolveGlobalEventPublisher();
                if (eventPublisher == null)
                {
                    return;
                }

                Action publishAction = () => eventPublisher.Publish(new LogOutEvent(false, null));

                if (parentForm is Form parentFormControl &&
                    parentFormControl.IsHandleCreated &&
                    parentFormControl.InvokeRequired)
                {
                    parentFormControl.BeginInvoke(new MethodInvoker(publishAction));
                    return;
                }

                publishAction();
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to publish LogOutEvent during refresh recovery logout.",
                    ex);
            }
        }

        /// <summary>
        /// Looks up the public static EventPublisher field of UIContext by reflection. It first
        /// tries the assembly-qualified type name, then searches every loaded assembly. It returns
        /// null when the type or field is missing, or when the value is not an IEventPublisher.
        /// </summary>
        private static IEventPublisher ResolveGlobalEventPublisher()
        {
            var uiContextType = Type.GetType("VALNEVIK.Huxley.UI.Model.Facades.Common.UIContext, Huxley.UI.Model", false)
                                ?? AppDomain.CurrentDomain.GetAssemblies()
                                    .Select(assembly =>
                                        assembly.GetType("VALNEVIK.Huxley.UI.Model.Facades.Common.UIContext", false))
                                    .FirstOrDefault(type => type != null);

            var eventPublisherField = uiContextType?.GetField("EventPublisher",
                BindingFlags.Public | BindingFlags.Static);

            return eventPublisherField?.GetValue(null) as IEventPublisher;
        }

        /// <summary>
        /// Reverse of ClearCloudLoggedInState, used after recovery signs in as a different account.
        /// The cloud flags are set only when a CloudContext exists, but the LogInEvent is published
        /// either way.
        /// </summary>
        private void UpdateCloudLoggedInUsername(string username)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                return;
            }

            try
            {
                var activeParentForm = GetActiveParentFormWithCompanyFile()
                    ?? Application.OpenForms.Cast<Form>().Where(form => form.IsMdiContainer).OfType<IParentForm>().FirstOrDefault();

                if (activeParentForm?.Application?.CloudContext != null)
                {
                    activeParentForm.Application.LoggedIntoCloud = true;
                    activeParentForm.Application.CloudContext.LoggedInMyUsername = username;
                }

                PublishLogInEventForStatusBar(username, activeParentForm);
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to update cloud logged-in username during recovery.",
                    ex);
            }
        }

        private void PublishLogInEventForStatusBar(string username, IParentForm parentForm)
        {
            try
            {
                var eventPublisher = ResolveGlobalEventPublisher();
                if (eventPublisher == null)
                {
                    return;
                }

                Action publishAction = () => eventPublisher.Publish(new LogInEvent(username));

                if (parentForm is Form parentFormControl &&
                    parentFormControl.IsHandleCreated &&
                    parentFormControl.InvokeRequired)
                {
                    parentFormControl.BeginInvoke(new MethodInvoker(publishAction));
                    return;
                }

                publishAction();
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to publish LogInEvent during recovery account switch.",
                    ex);
            }
        }

        /// <summary>
        /// Collects the user and company file ids from the cloud context of the form with an open
        /// company file. A tracker is created only when telemetry is enabled. Without such a form,
        /// or on an error, the context has no tracker and TrackRecoveryOutcome does nothing.
        /// </summary>
        private RecoveryTelemetryContext CaptureRecoveryTelemetryContext()
        {
            var context = new RecoveryTelemetryContext();

            try
            {
                var uiApplication = GetActiveParentFormWithCompanyFile()?.Application;
                if (uiApplication == null)
                {
                    return context;
                }

                var cloudContext = uiApplication.CloudContext;
                context.MyUserId = cloudContext?.MyUserId;
                context.CompanyFileId = cloudContext?.CompanyFileId;

                var isTelemetryEnabled = uiApplication.Config?.IsTelemetryEnabled ?? false;
                if (isTelemetryEnabled)
                {
                    context.Tracker = new TelemetryTracker(uiApplication.Version?.ToString(), true);
                }
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to capture refresh recovery telemetry context.",
                    ex);
            }

            return context;
        }

        private void TrackRecoveryOutcome(string recoveryStage, RecoveryTelemetryContext telemetryContext)
        {
            if (telemetryContext?.Tracker == null)
            {
                return;
            }

            try
            {
                telemetryContext.Tracker.TrackRefreshTokenRecovery(
                    recoveryStage,
                    telemetryContext.MyUserId,
                    telemetryContext.CompanyFileId);
            }
            catch (Exception ex)
            {
                _logger.WarningException(
                    "[AuthClient] Failed to send refresh recovery telemetry.",
                    ex);
            }
        }

        /// <summary>
        /// Token set means success. WasCancelledByUser set means the user cancelled the sign-in.
        /// Neither set means a failed attempt, after which the prompt is shown again.
        /// </summary>
        private sealed class RecoveryReAuthenticationResult
        {
            public ITokenInfo Token { get; set; }
            public bool WasCancelledByUser { get; set; }
        }

        private sealed class RecoveryTelemetryContext
        {
            public ITelemetryTracker Tracker { get; set; }
            public Guid? MyUserId { get; set; }
            public Guid? CompanyFileId { get; set; }
        }

        private enum RecoveryAction
        {
            ReAuthenticate,
            Logout
        }

        #endregion
    }
}
