namespace VALNEVIK.Huxley.Utilities.OAuth
{
    public class IdamTokenInfo : ITokenInfo
    {
        public IdamTokenInfo(IAccessToken accessToken, string subject, bool hasRefreshedToken)
        {
            AccessToken = accessToken;
            UserId = subject;
            HasRefreshedToken = hasRefreshedToken;
        }

        public IAccessToken AccessToken { get; }

        /// <summary>
        /// The signed-in user's subject ("sub" claim); empty when the token carries none.
        /// </summary>
        public string UserId { get; }

        public bool HasRefreshedToken { get; }
    }
}
