namespace AR.Common.oAuth
{
    /// <summary>
    /// Why a sign-in or token request failed.
    /// </summary>
    public enum OAuthErrorCode
    {
        Unknown,
        SessionTimeout
    }
}
