/*
 * Masker that hides IPv4 addresses in three settings: single-quoted, followed by a port, or after
 * "://". Each group accepts any one to three digits, so the pattern does not check whether an
 * octet is valid.
 */
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class IPAddressMasker : IMask
    {
        private const string IpAddressWithSingleQuoteRegularExpression = @"('\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}')";

        private const string IpAddressInUrlRegularExpression = @"(:\/\/\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})";

        private const string IpAddressInUrlWithPortRegularExpression = @"(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}:\d{1,5})";


        public string Mask(string message)
        {
            if (message.IsEmpty())
            {
                return message;
            }
            var result = RegexReplacer.Replace(message, IpAddressWithSingleQuoteRegularExpression,
                "'XXX.XXX.XXX.XXX'");
            result = RegexReplacer.Replace(result, IpAddressInUrlWithPortRegularExpression,
                "XXX.XXX.XXX.XXX:XXXX");
            return RegexReplacer.Replace(result, IpAddressInUrlRegularExpression, "://XXX.XXX.XXX.XXX");
        }
    }
}
