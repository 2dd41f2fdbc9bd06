/*
 * Holds the icon font file name as a constant.
 */
namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public static class Fonts
    {
        public const string SegoeIconsFile = @"Fluent.System.Icons.Merged.SegoeUI.ttf";

    }
}
