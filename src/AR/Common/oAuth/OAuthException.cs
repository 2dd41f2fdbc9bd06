using System;

namespace AR.Common.oAuth
{
    /// <summary>
    /// A sign-in or token request that failed.
    /// </summary>
    [Serializable]
    public class OAuthException : Exception
    {
        public OAuthException(OAuthErrorCode errorCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public OAuthErrorCode ErrorCode { get; }
    }
}
