namespace VALNEVIK.Huxley.Utilities.OAuth
{
    public interface ITokenInfo
    {
        IAccessToken AccessToken { get; }

        /// <summary>
        /// True when this call renewed the token, so sessions built on the old one must be rebuilt.
        /// </summary>
        bool HasRefreshedToken { get; }
    }
}
