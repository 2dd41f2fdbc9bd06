/*
 * Online state for the library browser: None at zero, or Allowed.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum LibraryBrowserAllowOnlineState
    {
        None,
        Allowed
    }
}
