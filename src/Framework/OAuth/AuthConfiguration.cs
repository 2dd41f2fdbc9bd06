/*
 * Supplies the OAuth client settings for sign-in. The authority, client id, redirect URI and
 * resource ids are read from app settings again on every property access. The authority and
 * redirect URI each pass a fallback value to the settings helper.
 */
using System;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    public class AuthConfiguration : IAuthConfiguration
    {
        public string Authority => ConfigurationHelper.Instance.GetAppSetting<string>("IdamAuthority", "login.idam.example");

        public string ClientId => ConfigurationHelper.Instance.GetAppSetting<string>("HuxleyClientAppId");

        public string ClientSecret => string.Empty;

        public Uri RedirectUri => new Uri(ConfigurationHelper.Instance.GetAppSetting<string>("SSOHuxleyClientAppRedirectUri", "http://localhost:5000/"));

        /// <summary>
        /// Builds a new array on each access, one entry per service app-id setting, in this fixed
        /// order.
        /// </summary>
        public string[] Resources => new[]
        {
            ConfigurationHelper.Instance.GetAppSetting<string>("HuxleyServiceAppId"),
            ConfigurationHelper.Instance.GetAppSetting<string>("MigrationServiceAppId"),
            ConfigurationHelper.Instance.GetAppSetting<string>("PayEventAppId"),
            ConfigurationHelper.Instance.GetAppSetting<string>("StpAppId"),
            ConfigurationHelper.Instance.GetAppSetting<string>("RemindersAppId"),
            ConfigurationHelper.Instance.GetAppSetting<string>("EventHorizonAppId")
        };

        /// <summary>
        /// Yields the single space-separated string "offline_access CompanyFile
        /// user_impersonation".
        /// </summary>
        public string Scope => string.Join(" ", new[]
        {
            "offline_access",
            "CompanyFile",
            "user_impersonation"
        });
    }
}
