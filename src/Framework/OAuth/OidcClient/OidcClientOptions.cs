using IdentityModel;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    public class OidcClientOptions
    {
        public string Authority { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scope { get; set; }
        public string RedirectUri { get; set; }

        /// <summary>
        /// Gets or sets the post logout redirect URI. When supplied it is sent to the IdP as
        /// <c>post_logout_redirect_uri</c> and the logout completes once the browser reaches it;
        /// when null the end session endpoint is used without a redirect.
        /// </summary>
        public string PostLogoutRedirectUri { get; set; }

        public IBrowser Browser { get; set; }
        /// <summary>
        /// BrowserTimeout is not passed to BrowserOptions here, so each browser call uses the
        /// BrowserOptions default instead.
        /// </summary>
        public TimeSpan BrowserTimeout { get; set; }

        public TimeSpan ClockSkew { get; set; } = TimeSpan.FromMinutes(5);
        public ICollection<string> Resource { get; set; } = new HashSet<string>();
        public bool LoadProfile { get; set; } = true;
        public bool FilterClaims { get; set; } = true;
        public HttpMessageHandler BackchannelHandler { get; set; }
        /// <summary>
        /// Becomes the HttpClient timeout for discovery, token exchange and refresh requests.
        /// </summary>
        public TimeSpan BackchannelTimeout { get; set; } = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Query mode returns the code in the URL query, which is the only place LoginAsync reads
        /// the callback parameters from.
        /// </summary>
        public string ResponseMode { get; set; } = OidcConstants.ResponseModes.Query;
    }
}
