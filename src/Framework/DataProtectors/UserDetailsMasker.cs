/*
 * Replaces each twelve-digit number that is joined by an underscore to a GUID-shaped hex string
 * with a fixed run of X characters.
 */
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class UserDetailsMasker : IMask
    {
        private const string UserDetailsRegularExpression =
            "(([0-9]){12}_([0-9a-fA-F]){8}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){12})";

        public string Mask(string message)
        {
            return message.IsEmpty()
                ? message
                : RegexReplacer.Replace(message, UserDetailsRegularExpression,
                    "XXXXXXXXXXXX_XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXX");
        }
    }
}
