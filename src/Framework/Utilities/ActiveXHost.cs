using System.Reflection;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Version of the running application, as written into error emails.
    /// </summary>
    public static class ActiveXHost
    {
        public static string AssemblyVersion => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
    }
}
