namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Hands an error email written in AdvancedEmailForm to the mail client.
    /// </summary>
    public static class FormDisplayErrorHandler
    {
        public static bool SendErrorMessage(ErrorEmail errorEmail)
        {
            new EmailComponent().SendEmail(errorEmail);
            return true;
        }
    }
}
