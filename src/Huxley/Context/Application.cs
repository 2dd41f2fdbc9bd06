namespace VALNEVIK.Huxley.Context
{
    /// <summary>
    /// The product's application. Its assembly's file version is the version telemetry reports.
    /// </summary>
    public static class Application
    {
    }
}
