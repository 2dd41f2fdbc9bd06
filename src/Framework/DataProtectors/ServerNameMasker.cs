/*
 * Hides the quoted name after "server", matched case-insensitively. Example: "server 'db01'"
 * becomes "server 'XXXXXXX'". The lazy group stops at the first closing quote.
 */
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class ServerNameMasker : IMask
    {
        private const string ServerNameRegularExpression = @"server '(.+?)'";

        public string Mask(string message)
        {
            return message.IsEmpty()
                ? message
                : RegexReplacer.Replace(message, ServerNameRegularExpression, "server 'XXXXXXX'");
        }
    }
}
