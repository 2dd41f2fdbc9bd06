/*
 * Truncate cuts text to a length and adds the suffix only when something was cut; ToPascalText
 * upper-cases the first character.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class StringExtensions
    {
        public static string Truncate(this string text, int length, string suffix = "")
        {
            if (text == null)
                return string.Empty;

            // Example: "Hello world", 5, "..." gives "Hello..."; "Hi", 5 gives "Hi" with no
            // suffix.
            var substringedText = text?.Substring(0, Math.Min(text.Length, length)) ?? "";

            return text?.Length <= length ? substringedText : substringedText + suffix;
        }


        public static string ToPascalText(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : string.Concat(char.ToUpper(text[0]), text.Substring(1));
        }
    }
}
