/*
 * Tests OidcClient directly against a LoopbackIdentityProvider. The RecordingBrowser's OnLaunch
 * plays the provider's authorize step: it reads what the client put in the authorize URL and
 * completes the callback TaskCompletionSource with a redirect carrying code-1. LoginAsync then
 * exchanges that code at the token endpoint. Cases cover the PKCE proof, the id token checks, the
 * state check, and a refresh that gets no new refresh token.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    public class OidcClientTests
    {
        /// <summary>
        /// The browser may be null when only RefreshTokenAsync is called.
        /// </summary>
        private static OidcClient NewClient(LoopbackIdentityProvider idp, RecordingBrowser browser)
        {
            return new OidcClient(new OidcClientOptions
            {
                Authority = idp.Authority,
                ClientId = "huxley",
                RedirectUri = idp.Authority + "/callback",
                Scope = "offline_access CompanyFile",
                Browser = browser
            });
        }

        /// <summary>
        /// The provider's part: answers the authorize request with a code for the state it was sent.
        /// </summary>
        private static void RedirectWithCode(string authorizeUrl, string state, TaskCompletionSource<string> callback)
        {
            // A null state echoes the one in the authorize URL; any other value is sent back
            // instead, to trip the client's state check.
            var request = HttpUtility.ParseQueryString(new Uri(authorizeUrl).Query);
            callback.SetResult(request["redirect_uri"] + "?code=code-1&state=" + Uri.EscapeDataString(state ?? request["state"]));
        }

        [Fact]
        public async Task LoginAsync_ExchangesTheCodeWithItsProofKey_AndReadsTheIdToken()
        {
            using (new TempAppData())
            using (var idp = new LoopbackIdentityProvider())
            {
                string challenge = null, nonce = null;
                var callback = new TaskCompletionSource<string>();
                var browser = new RecordingBrowser(null)
                {
                    OnLaunch = url =>
                    {
                        challenge = HttpUtility.ParseQueryString(new Uri(url).Query)["code_challenge"];
                        // The nonce is read from the same URL, so the id token built later matches
                        // what the client expects.
                        nonce = HttpUtility.ParseQueryString(new Uri(url).Query)["nonce"];
                        RedirectWithCode(url, null, callback);
                    }
                };
                idp.TokenEndpoint = form =>
                {
                    // PKCE S256: the base64url SHA-256 of the verifier must equal the challenge
                    // sent on the authorize URL.
                    var proof = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(form["code_verifier"])))
                        .TrimEnd('=').Replace('+', '-').Replace('/', '_');
                    // Tokens come back only when grant type, code and proof all match; anything
                    // else is a 400 invalid_grant, which fails the login.
                    return form["grant_type"] == "authorization_code" && form["code"] == "code-1" && proof == challenge
                        ? Tuple.Create(200, "{\"access_token\":\"at-1\",\"refresh_token\":\"rt-1\",\"id_token\":\"" + idp.IdToken(nonce) + "\",\"expires_in\":3600}")
                        : Tuple.Create(400, "{\"error\":\"invalid_grant\"}");
                };

                var result = await NewClient(idp, browser).LoginAsync(callback);

                Assert.False(result.IsError, result.Error);
                Assert.Equal("at-1", result.AccessToken);
                Assert.Equal("rt-1", result.RefreshToken);
                Assert.Equal("alice", result.User.FindFirst("username").Value);
                // expires_in 3600 lands about 60 minutes ahead; the one-minute margin on each side
                // absorbs the test's run time.
                Assert.InRange(result.AccessTokenExpiration, DateTimeOffset.Now.AddMinutes(59), DateTimeOffset.Now.AddMinutes(61));
            }
        }

        [Theory]
        [InlineData("signature")]
        [InlineData("nonce")]
        [InlineData("audience")]
        public async Task LoginAsync_IdTokenWithAnotherSignatureNonceOrAudience_IsRefused(string wrong)
        {
            // Each row spoils one part of the id token: a signature from a fresh key absent from
            // the key set, the nonce "other", or the audience "other". The login must end in an
            // error with no user.
            using (new TempAppData())
            using (var idp = new LoopbackIdentityProvider())
            {
                string nonce = null;
                var callback = new TaskCompletionSource<string>();
                var browser = new RecordingBrowser(null)
                {
                    OnLaunch = url =>
                    {
                        nonce = HttpUtility.ParseQueryString(new Uri(url).Query)["nonce"];
                        RedirectWithCode(url, null, callback);
                    }
                };
                idp.TokenEndpoint = form => Tuple.Create(200, "{\"access_token\":\"at-1\",\"expires_in\":3600,\"id_token\":\"" + idp.IdToken(
                    wrong == "nonce" ? "other" : nonce,
                    wrong == "audience" ? "other" : "huxley",
                    wrong == "signature" ? new RSACryptoServiceProvider(2048) : null) + "\"}");

                var result = await NewClient(idp, browser).LoginAsync(callback);

                Assert.True(result.IsError);
                Assert.Null(result.User);
            }
        }

        [Fact]
        public async Task LoginAsync_CallbackWithAnotherState_IsRefusedWithoutExchangingTheCode()
        {
            using (new TempAppData())
            using (var idp = new LoopbackIdentityProvider())
            {
                // With another state, the client rejects the callback before posting to /token, so
                // the provider records no request.
                var callback = new TaskCompletionSource<string>();
                var browser = new RecordingBrowser(null) { OnLaunch = url => RedirectWithCode(url, "other", callback) };

                var result = await NewClient(idp, browser).LoginAsync(callback);

                Assert.Equal("Invalid state parameter", result.Error);
                Assert.Empty(idp.TokenRequests);
            }
        }

        [Fact]
        public async Task RefreshTokenAsync_KeepsTheRefreshTokenWhenNoNewOneIsSent()
        {
            using (var idp = new LoopbackIdentityProvider())
            {
                // The reply has no refresh_token, so the result keeps rt-1. expires_in 600 puts
                // expiry about ten minutes ahead.
                idp.TokenEndpoint = form => form["grant_type"] == "refresh_token" && form["refresh_token"] == "rt-1"
                    ? Tuple.Create(200, "{\"access_token\":\"at-2\",\"expires_in\":600}")
                    : Tuple.Create(400, "{\"error\":\"invalid_grant\"}");

                var result = await NewClient(idp, null).RefreshTokenAsync("rt-1");

                Assert.False(result.IsError, result.Error);
                Assert.Equal("at-2", result.AccessToken);
                Assert.Equal("rt-1", result.RefreshToken);
                Assert.InRange(result.AccessTokenExpiration, DateTimeOffset.Now.AddMinutes(9), DateTimeOffset.Now.AddMinutes(11));
            }
        }
    }
}
