/*
 * Font family names used in font lookups, with Segoe as the fallback family in
 * FontManager.GetFont.
 */
namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public class FontName
    {
        public const string Segoe = "Segoe UI";
        public const string FluentSystemIcons = "FluentSystemIcons-Regular";
        public const string SegoeSemibold = "Segoe UI Semibold";
    }
}
