namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// Services whose sign-in result the context keeps.
    /// </summary>
    public enum OAuthResource
    {
        MSuper,
        MSuperApp
    }
}
