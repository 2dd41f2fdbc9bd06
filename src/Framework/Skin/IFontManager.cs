/*
 * Registers font files, looks up font families by name, and unregisters all of them.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public interface IFontManager
    {
        FontFamily GetFont(string fontName);
        void Register(string fontFile);
        void UnregisterAll();
    }
}
