/*
 * Contract that sends an error email which the caller has already built.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface IEmailComponent
    {
        void SendEmail(ErrorEmail errorEmail);
    }
}
