/*
 * Holds the recipient, code, body text and application version of an error report email.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class ErrorEmail
    {
        private Exception.GeneralException _generalException;

        public ErrorEmail()
        {
        }

        /// <summary>
        /// Copies the fields from the exception, taking Body from its formatted error message. The
        /// parameterless constructor leaves them all null, to be set by hand.
        /// </summary>
        public ErrorEmail(Exception.GeneralException generalException)
        {
            _generalException = generalException;
            Recipient = generalException.EmailRecipient;

            Code = generalException.Code;
            Body = generalException.FormatErrorMessage();
            ApplicationVersion = generalException.ApplicationVersion;
        }

        public string Recipient { get; set; }
        
        public string Code { get; set; }

        public string Body { get; set; }

        public string ApplicationVersion { get; set; }
    }
}
