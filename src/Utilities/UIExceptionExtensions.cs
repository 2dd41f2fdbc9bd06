/*
 * Turns a UI exception into user-facing text by looking up the localised string for its exception
 * code under a product profile. A lookup suffix is optional, and the shorter overload passes an
 * empty one.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class UIExceptionExtensions
    {
        public static string GetExceptionAsText(this HuxleyUIException exception, IUIProductProfile profile)
        {
            return GetExceptionAsText(exception, profile, string.Empty);
        }

        public static string GetExceptionAsText(this HuxleyUIException exception, IUIProductProfile profile, string suffix)
        {
            return exception.ExceptionCode.GetLocalisedText(profile, suffix);
        }
    }
}
