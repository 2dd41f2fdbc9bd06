/*
 * Sends email through a MAPI mail client and reports whether a machine-wide default mail client is
 * registered. SendMessage validates every address before anything is built. It then adds the
 * recipients and each attachment's file location to one MAPIMail message and sends it. Any
 * exception thrown while building or sending becomes a false result.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using Microsoft.Win32;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public class MapiEmailProvider : INativeEmailProvider
    {
        public bool SendMessage(string emailAddresses, string subject, string body, EmailResourceType resourceType, string documentNumber, IEnumerable<IAttachmentContent> attachments)
        {
            var validationResult = EmailUtility.ValidateEmailAdresses(emailAddresses);
            // Each validation result pairs a valid flag (Item1) with the address (Item2). One
            // invalid address rejects the whole message before any recipient is added.
            if (!validationResult.All(result => result.Item1))
                return false;
            try
            {
                var mapi = new MAPIMail();
                foreach (var email in validationResult.Select(result => result.Item2))
                {
                    mapi.AddRecipientTo(email);
                }
                if (attachments != null && attachments.Any())
                {
                    foreach (var attachment in attachments)
                    {
                        mapi.AddAttachment(attachment.ContentLocation);
                    }
                }
                int sendResult = mapi.SendMailDirect(subject, body, true);
                // Send codes 0 and 1 are both reported as success; any other code gives false.
                return sendResult == 0 || sendResult == 1;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// True when the machine-wide default mail client key has a non-empty default value; a
        /// missing key or a key without a default value counts as no mail client.
        /// </summary>
        public bool CheckEmailClient()
        {
            return !string.IsNullOrEmpty(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", "", null) as string);
        }
    }
}
