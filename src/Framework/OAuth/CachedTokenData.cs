/*
 * Groups an access, refresh and identity token with the access token's expiry time and a claims
 * principal, as plain settable properties with no logic.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Claims;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    internal class CachedTokenData
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public string IdentityToken { get; set; }

        public DateTimeOffset AccessTokenExpiration { get; set; }

        public ClaimsPrincipal User { get; set; }
    }
}
