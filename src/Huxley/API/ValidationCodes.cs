namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Business validation codes; each is localised by its name.
    /// </summary>
    public enum ValidationCodes
    {
        Success
    }
}
