/*
 * Declares one operation that launches whatever the given URI string points to.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface INanorepLauncher
    {
        void Launch(string uri);
    }
}
