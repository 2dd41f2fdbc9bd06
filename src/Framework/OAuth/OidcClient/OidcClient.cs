/*
 * Runs an OpenID Connect authorization code login with PKCE through a pluggable browser, refreshes
 * tokens and ends the provider session. Each public operation first loads the provider's discovery
 * document, cached on the instance after the first successful fetch, then uses its endpoints.
 * Login builds an authorize URL with fresh state, nonce and code challenge, lets Options.Browser
 * navigate, checks the returned query, exchanges the code for tokens and validates the id token.
 * Exceptions and reported failures both come back as result objects carrying Error.
 */
using IdentityModel;
using IdentityModel.Client;
using Microsoft.IdentityModel.Tokens;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using BrowserOptions = VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser.BrowserOptions;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    using Exception = System.Exception;
    /// <summary>
    /// One instance keeps its HttpClient and discovery cache, so both are shared by every call made
    /// through it.
    /// </summary>
    public class OidcClient
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used for discovery, code exchange and refresh; built once per client with the optional
        /// backchannel handler.
        /// </summary>
        private readonly HttpClient _httpClient;

        /// <summary>
        /// A successful document is reused for the client's lifetime; an error result is fetched
        /// again on the next call.
        /// </summary>
        private DiscoveryDocumentResponse _discoveryDocument;

        public OidcClientOptions Options { get; private set; }

        public OidcClient(OidcClientOptions options)
        {
            // Null options throw here rather than failing later inside a call.
            Options = options ?? throw new ArgumentNullException(nameof(options));

            if (options.BackchannelHandler != null)
            {
                _httpClient = new HttpClient(options.BackchannelHandler);
            }
            else
            {
                _httpClient = new HttpClient();
            }

            // Applies to every backchannel request; the options default is 30 seconds.
            _httpClient.Timeout = options.BackchannelTimeout;
        }

        /// <summary>
        /// Starts the login flow.
        /// </summary>
        public virtual async Task<LoginResult> LoginAsync(CancellationToken cancellationToken = default)
            => await LoginAsync(null, cancellationToken);

        /// <summary>
        /// callbackTcs goes to the browser unchanged, and the other overload passes null. Each step
        /// either returns a failed LoginResult or continues, and the outer catch turns any
        /// exception, cancellation included, into one too.
        /// </summary>
        public virtual async Task<LoginResult> LoginAsync(
            TaskCompletionSource<string> callbackTcs,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var disco = await GetDiscoveryDocumentAsync();
                if (disco.IsError)
                {
                    Logger.Error("[Auth] OidcClient login failed: discovery document error. Error={0}", disco.Error);

                    return new LoginResult(disco.Error);
                }

                // State ties the callback to this request and the nonce ties the id token to it;
                // both are 32 URL-safe characters.
                var state = GenerateRandomString(32);
                var nonce = GenerateRandomString(32);
                // The verifier stays local until the token exchange; its 64 characters fall inside
                // the 43 to 128 that PKCE allows.
                var codeVerifier = GenerateRandomString(64);
                // The challenge sent now is the SHA-256 of the verifier, so only the holder of the
                // verifier can redeem the code.
                var codeChallenge = GenerateCodeChallenge(codeVerifier);

                var url = BuildAuthorizeUrl(
                    disco.AuthorizeEndpoint,
                    state,
                    nonce,
                    codeChallenge);

                // RedirectUri is handed to the browser as the end URL.
                var browserOptions = new BrowserOptions(url, Options.RedirectUri);

                var result = await Options.Browser.InvokeAsync(browserOptions, callbackTcs, cancellationToken);
                if (result.ResultType != BrowserResultType.Success)
                {
                    // With no Error text, the name of the result type becomes the message.
                    var error = result.Error ?? result.ResultType.ToString();

                    return new LoginResult(error);
                }

                // A Response that is not an absolute URI makes this throw, which the catch turns
                // into a failed login.
                var resultUri = new Uri(result.Response);
                // Only the URI's query part is read; if error and state are absent there, the
                // state check below fails.
                var queryValueCollection = HttpUtility.ParseQueryString(resultUri.Query);

                // A provider error is reported before the state is checked, using the description
                // when present and the error code otherwise.
                var errorResponse = queryValueCollection[OidcConstants.AuthorizeResponse.Error];
                if (!string.IsNullOrEmpty(errorResponse))
                {
                    var description = queryValueCollection[OidcConstants.AuthorizeResponse.ErrorDescription] ?? errorResponse;

                    Logger.Error("[Auth] OidcClient login failed: callback returned an error. Error={0} ErrorDescription={1}",
                        errorResponse, description);

                    return new LoginResult(errorResponse, description);
                }

                var code = queryValueCollection[OidcConstants.AuthorizeResponse.Code];

                // A missing or different state fails the login before the code is used.
                if (queryValueCollection[OidcConstants.AuthorizeResponse.State] != state)
                {
                    Logger.Error("[Auth] OidcClient login failed: returned state does not match the expected state.");
                    return new LoginResult("Invalid state parameter");
                }

                // Sends the code together with the verifier that matches the challenge from the
                // authorize step.
                var tokenResult = await ExchangeCodeAsync(
                    disco.TokenEndpoint,
                    code,
                    codeVerifier);

                if (tokenResult.IsError)
                {
                    Logger.Error("[Auth] OidcClient login failed: token exchange error. Error={0} ErrorDescription={1}",
                        tokenResult.Error, tokenResult.ErrorDescription);

                    return new LoginResult(tokenResult.Error, tokenResult.ErrorDescription);
                }

                // An invalid id token throws here and ends in the catch; a missing one gives an
                // empty principal.
                var user = ParseIdToken(tokenResult.IdentityToken, disco, nonce);

                // Expiry counts ExpiresIn seconds from now, after the exchange; for example 3600
                // gives one hour from this moment.
                return new LoginResult()
                {
                    AccessToken = tokenResult.AccessToken,
                    IdentityToken = tokenResult.IdentityToken,
                    RefreshToken = tokenResult.RefreshToken,
                    AccessTokenExpiration = DateTimeOffset.Now.AddSeconds(tokenResult.ExpiresIn),
                    User = user
                };
            }
            catch(Exception exc)
            {
                // The full exception is logged, and only its message reaches the caller.
                Logger.ErrorException("[Auth] OidcClient login failed: unhandled exception.", exc);

                return new LoginResult(exc.Message);
            }
        }

        /// <summary>
        /// Uses the same cached discovery document and sends the refresh token to its token
        /// endpoint with the client credentials from the options.
        /// </summary>
        public virtual async Task<RefreshTokenResult> RefreshTokenAsync(
            string refreshToken,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var disco = await GetDiscoveryDocumentAsync();
                if (disco.IsError)
                {
                    Logger.Error("[Auth] OidcClient token refresh failed: discovery document error. Error={0}", disco.Error);

                    return new RefreshTokenResult()
                    {
                        Error = disco.Error
                    };
                }

                var refreshRequest = new RefreshTokenRequest
                {
                    Address = disco.TokenEndpoint,
                    ClientId = Options.ClientId,
                    ClientSecret = Options.ClientSecret,
                    RefreshToken = refreshToken,
                };

                // Cancellation applies to this request only; the discovery fetch before it takes
                // no token.
                var tokenResult = await _httpClient.RequestRefreshTokenAsync(refreshRequest, cancellationToken);
                if (tokenResult.IsError)
                {
                    Logger.Error("[Auth] OidcClient token refresh failed. Error={0} ErrorDescription={1}",
                        tokenResult.Error, tokenResult.ErrorDescription);

                    return new RefreshTokenResult()
                    {
                        Error = tokenResult.Error,
                        ErrorDescription = tokenResult.ErrorDescription
                    };
                }

                // When the provider returns no new refresh token the one passed in is kept, so a
                // provider that does not rotate refresh tokens still leaves the caller the old
                // one.
                return new RefreshTokenResult()
                {
                    IdentityToken = tokenResult.IdentityToken,
                    AccessToken = tokenResult.AccessToken,
                    RefreshToken = tokenResult.RefreshToken ?? refreshToken,
                    ExpiresIn = tokenResult.ExpiresIn,
                    AccessTokenExpiration = DateTimeOffset.Now.AddSeconds(tokenResult.ExpiresIn)
                };
            }
            catch(Exception exc)
            {
                Logger.ErrorException("[Auth] OidcClient token refresh failed: unhandled exception.", exc);

                return new RefreshTokenResult()
                {
                    Error = exc.Message
                };
            }
        }

        /// <summary>
        /// Logs the user out. If the IdP advertises an end_session_endpoint, the browser
        /// navigates to it so that the IdP session is cleared.
        /// </summary>
        public virtual Task<LogoutResult> LogoutAsync(CancellationToken cancellationToken = default)
            => LogoutAsync(null, cancellationToken);

        /// <summary>
        /// Logs the user out at the IdP. When <paramref name="idTokenHint"/> is supplied it is
        /// appended to the end_session_endpoint URL as <c>id_token_hint</c>.
        /// When <see cref="OidcClientOptions.PostLogoutRedirectUri"/> is supplied it is forwarded to
        /// the IdP as <c>post_logout_redirect_uri</c> and used as the end URL of the browser.
        /// When neither is supplied the end_session_endpoint is used as advertised.
        /// </summary>
        /// <param name="idTokenHint">Optional id_token to send as <c>id_token_hint</c>.</param>
        public virtual async Task<LogoutResult> LogoutAsync(string idTokenHint, CancellationToken cancellationToken = default)
        {
            // The browser is used only when the provider advertises an end session endpoint;
            // failures come back as LogoutResult errors.
            try
            {
                var disco = await GetDiscoveryDocumentAsync();
                if (disco.IsError)
                {
                    Logger.Error("[Auth] OidcClient logout failed: discovery document error. Error={0}", disco.Error);

                    return new LogoutResult(disco.Error);
                }

                // Some IdPs only advertise local logout — there is no end_session_endpoint
                // to navigate to, in which case there is nothing to clear on the IdP side and we are done.
                if (string.IsNullOrEmpty(disco.EndSessionEndpoint))
                {
                    return new LogoutResult();
                }

                // Example: with no hint and no PostLogoutRedirectUri the endpoint is used
                // unchanged.
                var url = BuildEndSessionUrl(disco.EndSessionEndpoint, idTokenHint, Options.PostLogoutRedirectUri);
                // With no PostLogoutRedirectUri the end URL given to the browser is the empty
                // string.
                var browserOptions = new BrowserOptions(url, Options.PostLogoutRedirectUri ?? string.Empty);

                // Unlike login, no callback completion source is passed.
                var result = await Options.Browser.InvokeAsync(browserOptions, cancellationToken);
                if (result.ResultType != BrowserResultType.Success)
                {
                    var error = result.Error ?? result.ResultType.ToString();

                    // The browser's Response is kept on failure as well as on success.
                    return new LogoutResult(error)
                    {
                        Response = result.Response
                    };
                }

                return new LogoutResult()
                {
                    Response = result.Response
                };
            }
            catch (Exception exc)
            {
                Logger.ErrorException("[Auth] OidcClient logout failed: unhandled exception.", exc);

                return new LogoutResult(exc.Message);
            }
        }

        /// <summary>
        /// Builds the final end_session URL. When <paramref name="idTokenHint"/> is supplied, it
        /// is appended as the OIDC <c>id_token_hint</c> query parameter.
        /// When <paramref name="postLogoutRedirectUri"/> is supplied a <c>post_logout_redirect_uri</c>
        /// is appended too. Existing query strings / fragments are
        /// preserved and <see cref="Uri.EscapeDataString"/> is applied to all custom values.
        /// </summary>
        private static string BuildEndSessionUrl(string endSessionEndpoint, string idTokenHint, string postLogoutRedirectUri)
        {
            // Null and empty inputs both count as absent.
            var hasHint = !string.IsNullOrEmpty(idTokenHint);
            var hasPostLogoutRedirectUri = !string.IsNullOrEmpty(postLogoutRedirectUri);

            if (!hasHint && !hasPostLogoutRedirectUri)
            {
                return endSessionEndpoint;
            }

            var baseUrl = endSessionEndpoint;
            var fragment = string.Empty;

            // The fragment is cut off and re-added at the end, because parameters placed after '#'
            // would not be part of the query.
            var fragmentIndex = baseUrl.IndexOf('#');
            if (fragmentIndex >= 0)
            {
                fragment = baseUrl.Substring(fragmentIndex);
                baseUrl = baseUrl.Substring(0, fragmentIndex);
            }

            var url = new StringBuilder(baseUrl);
            // Chosen once from the base URL with its fragment removed.
            var separator = ResolveQuerySeparator(baseUrl);

            if (hasHint)
            {
                url.Append(separator)
                   .Append("id_token_hint=")
                   .Append(Uri.EscapeDataString(idTokenHint));

                // Any parameter after the first is joined with '&'.
                separator = "&";
            }

            if (hasPostLogoutRedirectUri)
            {
                url.Append(separator)
                   .Append("post_logout_redirect_uri=")
                   .Append(Uri.EscapeDataString(postLogoutRedirectUri));
            }

            // Empty when the endpoint had no fragment.
            url.Append(fragment);

            return url.ToString();
        }

        /// <summary>
        /// Picks the right query-string delimiter given an existing base URL: <c>&amp;</c> when the
        /// URL already has a query string, <c>?</c> when the
        /// URL is bare, or no separator at all when the base URL already ends with
        /// <c>?</c> or <c>&amp;</c>.
        /// </summary>
        private static string ResolveQuerySeparator(string baseUrl)
        {
            // An empty base gets '?' directly, which also keeps the last-character lookup below in
            // range.
            if (baseUrl.Length == 0)
            {
                return "?";
            }

            // Examples: "/end" gives "?", "/end?a=1" gives "&", and "/end?" or "/end?a=1&" give no
            // separator.
            var lastChar = baseUrl[baseUrl.Length - 1];
            if (lastChar == '?' || lastChar == '&')
            {
                return string.Empty;
            }

            return baseUrl.IndexOf('?') >= 0 ? "&" : "?";
        }

        private async Task<DiscoveryDocumentResponse> GetDiscoveryDocumentAsync()
        {
            // Only a successful document is reused, so a failed fetch is retried on the next call.
            if (_discoveryDocument != null && !_discoveryDocument.IsError)
            {
                return _discoveryDocument;
            }

            // Fetched from Authority; the result, error or not, replaces the cache.
            _discoveryDocument = await _httpClient.GetDiscoveryDocumentAsync(Options.Authority);

            return _discoveryDocument;
        }

        /// <summary>
        /// Appends every parameter, URL-escaped, after a single '?' on the authorize endpoint.
        /// </summary>
        private string BuildAuthorizeUrl(
            string authorizeEndpoint,
            string state,
            string nonce,
            string codeChallenge)
        {
            // Asks for response type code with an S256 challenge; scope, redirect URI and response
            // mode come from the options. A null value among them makes EscapeDataString throw,
            // which LoginAsync reports as a failed login.
            var formValues = new Dictionary<string, string>
            {
                [OidcConstants.AuthorizeRequest.ClientId] = Options.ClientId,
                [OidcConstants.AuthorizeRequest.RedirectUri] = Options.RedirectUri,
                [OidcConstants.AuthorizeRequest.ResponseType] = OidcConstants.ResponseTypes.Code,
                [OidcConstants.AuthorizeRequest.Scope] = Options.Scope,
                [OidcConstants.AuthorizeRequest.State] = state,
                [OidcConstants.AuthorizeRequest.Nonce] = nonce,
                [OidcConstants.AuthorizeRequest.CodeChallenge] = codeChallenge,
                [OidcConstants.AuthorizeRequest.CodeChallengeMethod] = OidcConstants.CodeChallengeMethods.Sha256,
                [OidcConstants.AuthorizeRequest.ResponseMode] = Options.ResponseMode
            };

            var pairs = string.Join("&",
                formValues.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));

            return authorizeEndpoint + "?" + pairs;
        }

        /// <summary>
        /// Redeems the code at the token endpoint, sending the same RedirectUri that went into the
        /// authorize URL.
        /// </summary>
        private async Task<TokenResponse> ExchangeCodeAsync(
            string tokenEndpoint,
            string code,
            string codeVerifier)
        {
            var authorizeCodeTokenRequest = new AuthorizationCodeTokenRequest
            {
                Address = tokenEndpoint,

                ClientId = Options.ClientId,
                ClientSecret = Options.ClientSecret,
                Code = code,
                RedirectUri = Options.RedirectUri,
                CodeVerifier = codeVerifier
            };

            // No cancellation token is passed, so this request runs until it completes or hits the
            // backchannel timeout.
            return await _httpClient.RequestAuthorizationCodeTokenAsync(authorizeCodeTokenRequest);
        }

        /// <summary>
        /// Validates the id token and reads its claims. A token that fails a check throws, and the
        /// login then fails.
        /// </summary>
        private ClaimsPrincipal ParseIdToken(string idToken, DiscoveryDocumentResponse disco, string nonce)
        {
            // No id token yields an unauthenticated principal rather than an error.
            if (string.IsNullOrEmpty(idToken))
            {
                return new ClaimsPrincipal(new ClaimsIdentity());
            }

            // Provider keys are copied into JsonWebKey objects; a null key set leaves no signing
            // keys to check against.
            var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
            // The signature must verify against the provider's published keys, and the issuer,
            // the audience (this client) and the lifetime must hold.
            handler.ValidateToken(idToken, new TokenValidationParameters
            {
                ValidIssuer = disco.Issuer,
                ValidAudience = Options.ClientId,
                ClockSkew = Options.ClockSkew,
                IssuerSigningKeys = disco.KeySet?.Keys.Select(key =>
                    new JsonWebKey
                    {
                        Kty = key.Kty, Kid = key.Kid, Alg = key.Alg, N = key.N, E = key.E, Crv = key.Crv, X = key.X, Y = key.Y
                    })
            }, out var validatedToken);
            // A token that passed validation comes back as a JWT, so the cast gives access to its
            // payload.
            var token = (System.IdentityModel.Tokens.Jwt.JwtSecurityToken)validatedToken;
            // The nonce must be the one generated for this login.
            if (token.Payload.Nonce != nonce)
            {
                // Thrown so that the catch in LoginAsync turns a token issued for another login
                // into a failed login.
                throw new SecurityTokenValidationException("Invalid nonce");
            }
            // Claims keep their JWT names; the name and role claim types tell ClaimsIdentity which
            // claims serve as Name and roles.
            return new ClaimsPrincipal(new ClaimsIdentity(
                claims: token.Claims.ToList(),
                authenticationType: "jwt",
                nameType: "name",
                roleType: "role"));
        }

        /// <summary>
        /// Produces length URL-safe characters from length random bytes.
        /// </summary>
        private static string GenerateRandomString(int length)
        {
            using (var random = new RNGCryptoServiceProvider())
            {
                var bytes = new byte[length];
                random.GetBytes(bytes);
                // Base64url of n bytes has about 4n/3 characters, so cutting to n always fits; for
                // 32 bytes, 43 characters become the first 32.
                return Base64UrlEncode(bytes).Substring(0, length);
            }
        }

        /// <summary>
        /// Generates the code challange.
        /// </summary>
        private static string GenerateCodeChallenge(string codeVerifier)
        {
            // Returns 43 characters: the 32 hash bytes in base64url without padding.
            using (var sha256 = SHA256.Create())
            {
                // The verifier is base64url text, so ASCII encodes every character.
                var codeChallengeBytes = Encoding.ASCII.GetBytes(codeVerifier);
                return Base64UrlEncode(sha256.ComputeHash(codeChallengeBytes));
            }
        }

        private static string Base64UrlEncode(byte[] input)
        {
            // URL-safe base64: '+' and '/' become '-' and '_', and '=' padding is dropped.
            return Convert.ToBase64String(input)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }
    }
}
