using System.Linq;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class ScreenExtensions
    {
        /// <summary>
        /// Gets the user screen resolutions like "Screen 0:{Width=800, Height=600};Screen 1:{Width=1920, Height=1080}".
        /// </summary>
        /// <param name="screens">The array of all instances of Screen.AllScreens.</param>
        /// <returns>The display resolutions of user's screens.</returns>
        public static string GetUserDisplayResolutions(this Screen[] screens)
        {
            if (screens == null)
                return string.Empty;

            // Bounds is the whole display, taskbar and docked bars included. Screen Size prints as
            // "{Width=..., Height=...}".
            var sizes = screens.Select((screen, index) => $"Screen {index}:{screen.Bounds.Size}");
            
            return string.Join(";", sizes);
        }
    }
}
