/*
 * Builds a subject and a prompt-prefixed body from an ErrorEmail and hands both to MAPIMail, which
 * opens a pre-filled mail window addressed to the recipient.
 */
using System;
using System.Linq;
using System.Text;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    ///     Sends error information by e-mail through the mail client
    /// </summary>
    public class EmailComponent : IEmailComponent
    {
        /// <summary>
        /// Opens a mail popup pre-filled with the error information.
        /// </summary>
        /// <param name="errorEmail"></param>
        public void SendEmail(ErrorEmail errorEmail)
        {            
            var sendMail = new MAPIMail();
            var recipient = errorEmail.Recipient;
            sendMail.AddRecipientTo(recipient);
            // The version fills the first slot and Code the second, so an empty Code leaves the
            // subject ending in a colon and a space.
            var subject = string.Format("AccountRight {0} Error information: {1}", errorEmail.ApplicationVersion, errorEmail.Code);
            var moreInfo = new StringBuilder();
            moreInfo.AppendLine(Environment.NewLine + "*** Can you help us? ***" + Environment.NewLine);
            moreInfo.AppendLine("To help us investigate what went wrong, please tell us what you were doing when this error occurred:");
            moreInfo.AppendLine("(For example, which window were you in and what were you trying to do?)");
            // AppendLine adds one more newline after these seven, leaving blank lines between the
            // prompt and the body.
            moreInfo.AppendLine(Environment.NewLine +
                                Environment.NewLine +
                                Environment.NewLine +
                                Environment.NewLine +
                                Environment.NewLine +
                                Environment.NewLine +
                                Environment.NewLine);

            // Append is used here instead of AppendLine, so the message ends exactly where the
            // body text ends.
            moreInfo.Append(errorEmail.Body);
            sendMail.SendMailPopup(subject, moreInfo.ToString(),false); 
        }
    }
}
