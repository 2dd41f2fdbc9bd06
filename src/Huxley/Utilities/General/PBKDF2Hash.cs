using System;
using System.Security.Cryptography;
using System.Text;

namespace VALNEVIK.Huxley.Utilities.General
{
    /// <summary>
    /// A one-way PBKDF2 (HMAC-SHA1) hash with a fixed salt, so the same text always gives the same hash.
    /// </summary>
    public class PBKDF2Hash
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("VALNEVIK.Huxley.MachineId");
        private const int Iterations = 10000;

        public string Hash(string text)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(text ?? ""), Salt, Iterations))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }
    }
}
