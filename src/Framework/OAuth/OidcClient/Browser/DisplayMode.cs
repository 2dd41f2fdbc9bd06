/*
 * Browser display mode: Visible is zero, Hidden is one.
 */
namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser
{
    public enum DisplayMode
    {
        Visible,
        Hidden
    }
}
