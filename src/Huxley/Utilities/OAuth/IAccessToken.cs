namespace VALNEVIK.Huxley.Utilities.OAuth
{
    public interface IAccessToken
    {
        string AccessToken { get; }

        string RefreshToken { get; }
    }
}
