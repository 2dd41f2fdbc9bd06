/*
 * OAuth client settings, all read-only: authority, client id and secret, redirect URI, resources
 * and scope.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    public interface IAuthConfiguration
    {
        string Authority { get; }

        string ClientId { get; }

        string ClientSecret { get; }

        Uri RedirectUri { get; }

        string[] Resources { get; }

        string Scope { get; }
    }
}
