using System;
using AR.Common.oAuth;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// No access token could be had and the user was signed out; callers that catch OAuthException
    /// (e.g. help, which then leaves the user id out) catch this too.
    /// </summary>
    [Serializable]
    public class HuxleySessionTimeoutException : OAuthException
    {
        public HuxleySessionTimeoutException(string message)
            : base(OAuthErrorCode.SessionTimeout, message)
        {
        }
    }
}
