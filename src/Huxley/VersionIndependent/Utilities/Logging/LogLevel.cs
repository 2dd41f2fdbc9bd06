namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }
}
