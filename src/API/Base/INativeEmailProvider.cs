/*
 * Sends one message with addresses, subject, body, resource type, document number and attachments,
 * reporting success as a bool, and separately checks the email client.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.Notification;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface INativeEmailProvider
    {
        bool SendMessage(string emailAddresses, string subject, string body, EmailResourceType resourceType,
            string documentNumber, IEnumerable<IAttachmentContent> attachments);

        bool CheckEmailClient();
    }
}
