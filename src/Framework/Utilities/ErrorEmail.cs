using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Snapshot of an exception's email fields, copied once at construction; later changes to the
    /// exception are not reflected in these properties.
    /// </summary>
    public class ErrorEmail
    {
        private Exception.GeneralException _generalException;

        public ErrorEmail()
        {
        }

        public ErrorEmail(Exception.GeneralException _generalException)
        {
            this._generalException = _generalException;
            Recipient = _generalException.EmailRecipient;

            Code = _generalException.Code;
            Body = _generalException.FormatErrorMessage();
            ApplicationVersion = _generalException.ApplicationVersion;
        }

        public string Recipient { get; set; }
        
        public string Code { get; set; }

        public string Body { get; set; }

        public string ApplicationVersion { get; set; }
    }
}
