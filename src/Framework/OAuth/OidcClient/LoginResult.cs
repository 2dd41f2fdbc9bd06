using System;
using System.Security.Claims;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    /// <summary>
    /// Represents a login result from an OIDC client.
    /// </summary>
    public class LoginResult : Result
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginResult"/> class.
        /// </summary>
        public LoginResult() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginResult"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        public LoginResult(string error)
        {
            // Only Error is set. User and tokens stay null, and AccessTokenExpiration stays
            // default(DateTimeOffset), i.e. MinValue.
            Error = error;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginResult"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="errorDescription">The error description.</param>
        public LoginResult(string error, string errorDescription)
        {
            // Same as the single-argument form, with the description kept apart from the error.
            Error = error;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// The user.
        /// </summary>
        public virtual ClaimsPrincipal User { get; set; }

        /// <summary>
        /// The access token.
        /// </summary>
        public virtual string AccessToken { get; set; }

        /// <summary>
        /// The identity token.
        /// </summary>
        public virtual string IdentityToken { get; set; }

        /// <summary>
        /// The refresh token.
        /// </summary>
        public virtual string RefreshToken { get; set; }

        /// <summary>
        /// The expiration of the access token.
        /// </summary>
        public virtual DateTimeOffset AccessTokenExpiration { get; set; }

        /// <summary>
        /// The authentication time of the user.
        /// </summary>
        public virtual DateTimeOffset? AuthenticationTime { get; set; }
    }
}
