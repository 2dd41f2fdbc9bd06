using VALNEVIK.Huxley.UI.Framework.OAuth;

namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// The application's sign-in client: the one AuthClient.Factory makes.
    /// </summary>
    public static class IdamClient
    {
        public static IIdamClient Instance => AuthClient.Factory.Value;
    }
}
