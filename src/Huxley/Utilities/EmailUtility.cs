using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace VALNEVIK.Huxley.Utilities
{
    public static class EmailUtility
    {
        /// <summary>
        /// Splits a list of addresses at ';' or ',' and checks each: Item1 tells whether it is a
        /// valid address, Item2 is the address alone (trimmed text when invalid).
        /// </summary>
        public static IEnumerable<Tuple<bool, string>> ValidateEmailAdresses(string emailAddresses)
        {
            return (emailAddresses ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Trim()).Where(a => a.Length > 0)
                .Select(a =>
                {
                    try
                    {
                        return Tuple.Create(true, new MailAddress(a).Address);
                    }
                    catch (FormatException)
                    {
                        return Tuple.Create(false, a);
                    }
                }).ToList();
        }
    }
}
