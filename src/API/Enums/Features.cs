namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Feature flags a context can report and disable.
    /// </summary>
    public enum Features
    {
        NanoRepIntegration
    }
}
