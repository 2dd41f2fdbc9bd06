/*
 * Checks AuthClient's token handling against a LoopbackIdentityProvider. SignedInClient builds a
 * client and uses reflection on its private _client and _cache fields to point the OIDC client at
 * the provider and put a token under the "Token" cache key. Each test therefore starts signed in
 * with a chosen time left. Tests then call GetTokenInfo, Logout or Login and judge the outcome
 * from what the client returns and from the token requests the provider recorded. The recovery
 * theory runs its calls on a thread of its own, with UIThreadContext and an MDI window, and
 * answers message boxes through DialogDriver.
 */
using System;
using System.Reflection;
using System.Runtime.Caching;
using System.Runtime.Serialization;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Moq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.OAuth;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;
using VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes;
using VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities.OAuth;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    using Exception = System.Exception;

    public class AuthClientTests
    {
        /// <summary>
        /// Fixed client settings. Only Authority can be set, so each client can be given the
        /// provider's port.
        /// </summary>
        private sealed class Settings : IAuthConfiguration
        {
            public string Authority { get; set; }
            public string ClientId => "huxley";
            public string ClientSecret => string.Empty;
            public Uri RedirectUri => new Uri("http://127.0.0.1/callback");
            public string[] Resources => new string[0];
            public string Scope => "offline_access CompanyFile user_impersonation";
        }

        /// <summary>
        /// A client whose cache holds a signed-in user's token (as login leaves it) that expires in
        /// <paramref name="expiresIn"/>. The authority setting names this machine; as the test
        /// provider speaks plain HTTP, the https the client puts in front is taken off again.
        /// </summary>
        private static AuthClient SignedInClient(LoopbackIdentityProvider idp, TimeSpan expiresIn)
        {
            var client = new AuthClient(new Settings { Authority = "127.0.0.1:" + idp.Port }, LogManager.GetCurrentClassLogger());
            var oidc = (OidcClient)Field(client, "_client");
            oidc.Options.Authority = idp.Authority;
            ((MemoryCache)Field(client, "_cache")).Set("Token", new CachedTokenData
            {
                AccessToken = "at-1",
                RefreshToken = "rt-1",
                AccessTokenExpiration = DateTimeOffset.Now.Add(expiresIn),
                User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("sub", "u-1"), new Claim("username", "alice") }))
            }, new CacheItemPolicy());
            return client;
        }

        /// <summary>
        /// Reads a private instance field of AuthClient by name. If the field is renamed, GetField
        /// returns null and GetValue throws NullReferenceException, so the test fails at setup.
        /// </summary>
        private static object Field(AuthClient client, string name)
        {
            return typeof(AuthClient).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
        }

        /// <summary>
        /// The UI thread's context as on Windows: what is posted runs on the thread that made it (Mono's
        /// posts to one thread for the whole process).
        /// </summary>
        private sealed class UIThreadContext : SynchronizationContext
        {
            /// <summary>
            /// The control's window handle belongs to the thread that built the context, and
            /// BeginInvoke queues work onto that thread's message loop, which is what Post relies
            /// on.
            /// </summary>
            private readonly Control _thread = new Control();

            public UIThreadContext()
            {
                // BeginInvoke throws InvalidOperationException until a handle exists, so the
                // handle is made here on the constructing thread.
                _thread.CreateControl();
            }

            /// <summary>
            /// Only Post is overridden; Send keeps the base behaviour and runs the callback inline
            /// on the caller.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                _thread.BeginInvoke(d, state);
            }
        }

        /// <summary>The program's main window while a company file is open.</summary>
        private sealed class OpenFileWindow : Form, IParentForm
        {
            public OpenFileWindow()
            {
                IsMdiContainer = true;
            }

            /// <summary>
            /// The mocked presenter reports a non-null ActiveCompanyFile; Application is null and
            /// RestoreWindowState does nothing.
            /// </summary>
            public IUIViewPresenter UIViewPresenter { get; } =
                Mock.Of<IUIViewPresenter>(p => p.ActiveCompanyFile == Mock.Of<IUICompanyFile>());
            public IUIApplication Application => null;
            public void RestoreWindowState() { }
        }

        /// <summary>
        /// A token with four minutes left is refreshed on the first call. The request carries the
        /// cached rt-1, and the reply's at-2 (3600 seconds) replaces the access token, while the
        /// user id still comes from the cached sub claim. The second call finds about an hour left,
        /// so it sends no request and reports no refresh.
        /// </summary>
        [Fact]
        public void GetTokenInfo_NearExpiry_RefreshesOnce_AndKeepsTheNewToken()
        {
            using (var idp = new LoopbackIdentityProvider())
            {
                idp.TokenEndpoint = form => Tuple.Create(200, "{\"access_token\":\"at-2\",\"refresh_token\":\"rt-2\",\"expires_in\":3600}");
                var client = SignedInClient(idp, TimeSpan.FromMinutes(4));

                var first = (IdamTokenInfo)client.GetTokenInfo();
                var second = client.GetTokenInfo();

                Assert.Equal("at-2", first.AccessToken.AccessToken);
                Assert.True(first.HasRefreshedToken);
                Assert.Equal("u-1", first.UserId);
                Assert.Equal("rt-1", idp.TokenRequests[0]["refresh_token"]);
                Assert.Equal("at-2", second.AccessToken.AccessToken);
                Assert.False(second.HasRefreshedToken);
                Assert.Single(idp.TokenRequests);
            }
        }

        /// <summary>
        /// The first GetTokenInfo refreshes the four-minute token, and the reply brings id token
        /// id-2. Logout(true, ...) then opens the recording browser at the discovery document's
        /// end_session endpoint with that token as id_token_hint. With the tokens dropped, a later
        /// GetTokenInfo throws HuxleySessionTimeoutException.
        /// </summary>
        [Fact]
        public void Logout_WithTheWebSession_EndsItWithTheRenewedIdToken_AndDropsTheTokens()
        {
            using (new TempAppData())
            using (var idp = new LoopbackIdentityProvider())
            {
                idp.TokenEndpoint = form => Tuple.Create(200, "{\"access_token\":\"at-2\",\"id_token\":\"id-2\",\"expires_in\":3600}");
                var client = SignedInClient(idp, TimeSpan.FromMinutes(4));
                var browser = new RecordingBrowser(null);
                ((OidcClient)Field(client, "_client")).Options.Browser = browser;
                client.GetTokenInfo();

                client.Logout(true, "Menu");

                Assert.Equal(idp.Authority + "/logout?id_token_hint=id-2", browser.LaunchedUrl);
                Assert.Throws<HuxleySessionTimeoutException>(() => client.GetTokenInfo());
            }
        }

        /// <summary>
        /// Every refresh answer is 503. The client makes three token requests, then, with two
        /// minutes left on the cached token, returns at-1 unchanged.
        /// </summary>
        [Fact]
        public void GetTokenInfo_RefreshFailing_TriesThreeTimes_ThenUsesTheTokenWhileItHasMoreThan30Seconds()
        {
            using (var idp = new LoopbackIdentityProvider())
            {
                idp.TokenEndpoint = form => Tuple.Create(503, "unavailable");
                var client = SignedInClient(idp, TimeSpan.FromMinutes(2));

                var info = client.GetTokenInfo();

                Assert.Equal("at-1", info.AccessToken.AccessToken);
                Assert.False(info.HasRefreshedToken);
                Assert.Equal(3, idp.TokenRequests.Count);
            }
        }

        /// <summary>
        /// With 20 seconds left and the refresh refused with invalid_grant, the call throws and the
        /// cached token is removed. It runs on the test thread with no window open.
        /// </summary>
        [Fact]
        public void GetTokenInfo_RefreshFailingWithTheTokenAboutToLapse_SignsOutWhenNoFileIsOpen()
        {
            using (var idp = new LoopbackIdentityProvider())
            {
                idp.TokenEndpoint = form => Tuple.Create(400, "{\"error\":\"invalid_grant\"}");
                var client = SignedInClient(idp, TimeSpan.FromSeconds(20));

                Assert.Throws<HuxleySessionTimeoutException>(() => client.GetTokenInfo());
                Assert.Null(((MemoryCache)Field(client, "_cache")).Get("Token"));
            }
        }

        /// <summary>
        /// Recovery on the UI thread with a file open: the user chooses to sign in again, then either
        /// cancels while the browser step runs or signs in as another account. Either way the session
        /// ends, and a token request queued behind it is refused while the file is still open.
        /// </summary>
        [Theory]
        [InlineData("Cancel Login", null)]
        [InlineData(null, "bob")]
        public void GetTokenInfo_RecoveryCancelledOrAsAnotherAccount_RefusesTheQueuedRequest(string click, string user)
        {
            // The first row clicks "Cancel Login" on a second message box while the browser step
            // waits, and the provider never redirects. The second row clicks nothing more and
            // completes the sign-in as a different user from the cached one.
            using (new TempAppData())
            using (var idp = new LoopbackIdentityProvider())
            {
                // Signed in as alice, then the token is lost: the next request recovers.
                var client = SignedInClient(idp, TimeSpan.FromHours(1));
                client.Login();
                ((MemoryCache)Field(client, "_cache")).Remove("Token");
                // OnLaunch fills this from the authorize URL. The token endpoint lambda reads it
                // only when called, after the browser step, so the id token carries the nonce the
                // client sent.
                string nonce = null;
                idp.TokenEndpoint = form => Tuple.Create(200,
                    "{\"access_token\":\"at-2\",\"expires_in\":3600,\"id_token\":\"" + idp.IdToken(nonce, user: user) + "\"}");
                // The callback window is Windows-only; a receiver without a window stands in for it.
                var receiver = (OAuthCallbackReceiver)FormatterServices.GetUninitializedObject(typeof(OAuthCallbackReceiver));
                // The constructor never ran, so the finalizer is suppressed and does not run over
                // default fields.
                GC.SuppressFinalize(receiver);
                typeof(AuthClient).GetField("_callbackReceiver", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, receiver);
                ((OidcClient)Field(client, "_client")).Options.Browser = new RecordingBrowser(null)
                {
                    // The browser step: the user signs in, and the provider redirects back with a code.
                    OnLaunch = url =>
                    {
                        var request = HttpUtility.ParseQueryString(new Uri(url).Query);
                        nonce = request["nonce"];
                        // Only the other-account row redirects. Reading _callbackTcs relies on the
                        // client having set it before launching the browser, because an
                        // uninitialized object starts with it null.
                        if (user != null)
                        {
                            ((TaskCompletionSource<string>)typeof(OAuthCallbackReceiver).GetField("_callbackTcs", BindingFlags.NonPublic | BindingFlags.Instance)
                                .GetValue(receiver)).SetResult(request["redirect_uri"] + "?code=code-1&state=" + Uri.EscapeDataString(request["state"]));
                        }
                    }
                };
                Exception recovery = null, queued = null;
                // IsBackground lets the test process end even if this thread hangs.
                var ui = new Thread(() =>
                {
                    // The context is set before any control exists, so the client on this thread
                    // sees UIThreadContext.
                    SynchronizationContext.SetSynchronizationContext(new UIThreadContext());
                    using (var window = new OpenFileWindow())
                    {
                        window.Show();
                        // When the first message box appears, its sign-in button is clicked. For
                        // the cancel row, polling continues until a different box shows and the
                        // row's button is clicked there. Returning false keeps polling, and the
                        // comparison with prompt skips the box just clicked while it is still
                        // reported as shown.
                        DialogDriver.WhenShown<XMessageBox>(prompt =>
                        {
                            DialogDriver.Click(prompt, Languages.RefreshRecovery_SignInButton);
                            if (click != null)
                            {
                                DialogDriver.Poll(() =>
                                {
                                    var progress = DialogDriver.Shown<XMessageBox>();
                                    if (progress == null || progress == prompt)
                                    {
                                        return false;
                                    }
                                    DialogDriver.Click(progress, click);
                                    return true;
                                });
                            }
                        });
                        // The first call runs the recovery; the second is the request queued
                        // behind it, made while the window and its company file are still open.
                        recovery = Record.Exception(() => client.GetTokenInfo());
                        queued = Record.Exception(() => client.GetTokenInfo());
                    }
                }) { IsBackground = true };
                // Mono's controls would post to one thread for the whole process; this thread keeps
                // its own context, as a UI thread on Windows does.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                ui.Start();

                // The 30-second join bounds a hang. AutoInstall is restored before the asserts, so
                // a failing assert does not leave it off for later tests.
                var joined = ui.Join(TimeSpan.FromSeconds(30));
                WindowsFormsSynchronizationContext.AutoInstall = true;
                Assert.True(joined, "The UI thread hangs.");
                Assert.IsType<HuxleySessionTimeoutException>(recovery);
                Assert.IsType<HuxleySessionTimeoutException>(queued);
            }
        }
    }
}
