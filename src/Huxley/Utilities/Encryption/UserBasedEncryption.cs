using System.Security.Cryptography;
using System.Text;

namespace VALNEVIK.Huxley.Utilities.Encryption
{
    /// <summary>
    /// Protects text for the current Windows user (DPAPI); another user profile cannot unprotect it.
    /// </summary>
    public static class UserBasedEncryption
    {
        public static byte[] Protect(string text)
        {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? ""), null, DataProtectionScope.CurrentUser);
        }

        public static string Unprotect(byte[] data)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
        }
    }
}
