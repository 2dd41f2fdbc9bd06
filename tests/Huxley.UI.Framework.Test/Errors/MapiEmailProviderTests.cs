using Microsoft.Win32;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Errors
{
    public class MapiEmailProviderTests
    {
        [Fact]
        public void SendMessage_RefusesBadAddressesAndReportsAMissingMailClient()
        {
            var provider = new MapiEmailProvider();

            // A string that is not an email address must also give false.
            Assert.False(provider.SendMessage("not an address", "Subject", "Body", default(EmailResourceType), "1", null));
            // No Simple MAPI here: the failure comes back as false rather than an exception.
            Assert.False(provider.SendMessage("someone@example.com", "Subject", "Body", default(EmailResourceType), "1", null));
        }

        [Fact]
        public void CheckEmailClient_ReadsTheDefaultMailClient()
        {
            // This writes the default value of the machine-wide mail clients key, so the prior
            // value is kept here and restored in the finally block.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Clients\Mail"))
            {
                var previous = key.GetValue("");
                try
                {
                    key.SetValue("", "Test Mail");
                    Assert.True(new MapiEmailProvider().CheckEmailClient());
                    // An empty default value has to count as no mail client.
                    key.SetValue("", "");
                    Assert.False(new MapiEmailProvider().CheckEmailClient());
                }
                finally
                {
                    if (previous == null)
                    {
                        // If the test created the value, it is removed so the key is left as it
                        // was.
                        key.DeleteValue("", false);
                    }
                    else
                    {
                        key.SetValue("", previous);
                    }
                }
            }
        }
    }
}
