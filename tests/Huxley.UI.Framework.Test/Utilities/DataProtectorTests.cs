/*
 * Checks that DataProtector with four maskers hides a file path, a quoted server name, an IP
 * address with port and a user id in one message.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Framework.DataProtectors;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Utilities
{
    public class DataProtectorTests
    {
        [Fact]
        public void Protect_MasksPathsAddressesServersAndUserDetails()
        {
            var protector = new DataProtector(new List<IMask> { new FilePathMasker(), new IPAddressMasker(), new ServerNameMasker(), new UserDetailsMasker() });

            var masked = protector.Protect(@"Open C:\Users\jo\Co.myox failed on server 'ACCT01' at http://10.1.2.3:8080 for 123456789012_0a1b2c3d-1111-2222-3333-444455556666");

            // The path becomes "MaskedFilePath" but keeps ".myox"; the other parts become runs of
            // X, keeping the dots, colon, underscore and hyphens.
            Assert.Equal("Open MaskedFilePath.myox failed on server 'XXXXXXX' at http://XXX.XXX.XXX.XXX:XXXX for XXXXXXXXXXXX_XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXX", masked);
        }
    }
}
