/*
 * Skin choices: NotSet at zero, then Controls or Modern.
 */
namespace VALNEVIK.Huxley.UI.Framework.Skin
{   
    public enum HuxleySkin
    {
        NotSet,
        Controls,
        Modern
    }
}
