/*
 * Case-insensitive regex replacement of every match, with a new Regex compiled on each call.
 */
using System.Text.RegularExpressions;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class RegexReplacer
    {
        public static string Replace(string message, string regEx, string replaceString)
        {
            var regex = new Regex(regEx, RegexOptions.IgnoreCase);
            return regex.Replace(message, replaceString);
        }
    }
}
