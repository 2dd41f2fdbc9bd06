namespace VALNEVIK.Huxley.Utilities.OAuth
{
    public class IdamAccessToken : IAccessToken
    {
        public IdamAccessToken(string accessToken, string refreshToken)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }

        public string AccessToken { get; }

        public string RefreshToken { get; }
    }
}
