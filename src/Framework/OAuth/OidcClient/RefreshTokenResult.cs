/*
 * Refresh outcome: new tokens, the lifetime in seconds, and the expiry time computed from it when
 * the result arrived.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    public class RefreshTokenResult : Result
    {
        public virtual string IdentityToken { get; set; }
        public virtual string AccessToken { get; set; }
        public virtual string RefreshToken { get; set; }
        public virtual int ExpiresIn { get; set; }
        public virtual DateTimeOffset AccessTokenExpiration { get; set; }
    }
}
