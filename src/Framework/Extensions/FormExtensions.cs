using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class FormExtensions
    {
        /// <summary>
        /// Calculates the windows scaling from a form's current width.
        /// </summary>
        /// <param name="form">The extendee form</param>
        /// <param name="width">The current width of the form</param>
        /// <returns>The windows zoom/scaling.</returns>
        public static string GetWindowsScaling(this Form form, float width)
        {
            // A null form or a width of zero or less both give "Undetermined".
            if (form == null)
                return "Undetermined";

            // The width is used as a scale factor, for example 1.25 gives "125". It is not a pixel
            // width.
            var windowScaling = width * 100; // This gives the zoom factor of the form as a percentage.

            return windowScaling > 0 ? windowScaling.ToString("F0") : "Undetermined";
        }
    }
}
