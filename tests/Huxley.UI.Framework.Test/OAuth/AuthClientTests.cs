using System;
using System.Reflection;
using System.Runtime.Caching;
using System.Security.Claims;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.Framework.OAuth;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;
using VALNEVIK.Huxley.Utilities.OAuth;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    public class AuthClientTests
    {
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

        private static object Field(AuthClient client, string name)
        {
            return typeof(AuthClient).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
        }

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
    }
}
