/*
 * Tests of ClientNetworkHelper. It reads the server locator port from the current user's registry,
 * deciding which server names count as local, and asks a library service for share paths. The
 * IUIContext it needs is a RealProxy that answers only the three members the helper calls. The
 * share-path service echoes back the server, port and local flag it was given, so each path shows
 * exactly what the helper passed in. The last test round-trips new-company-file settings as text
 * through a proxy and checks that the concrete type is kept.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Win32;
using VALNEVIK.Huxley.Context.CompanyFile;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.WinRegistry;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Network
{
    public class ClientNetworkHelperTests
    {
        private const string ProductKey = @"SOFTWARE\VALNEVIK\Huxley";

        [Fact]
        public void LocatorPort_ComesFromTheRegistryElseTheDefault()
        {
            // This finds the first of the two keys that does not yet exist. That is the outermost
            // key this test will create, so deleting its tree at the end removes only what the
            // test added.
            var created = new[] { @"SOFTWARE\VALNEVIK", ProductKey }.FirstOrDefault(name => Registry.CurrentUser.OpenSubKey(name) == null);
            using (var key = Registry.CurrentUser.CreateSubKey(ProductKey))
            {
                // Any existing port value is kept here and put back in the finally block, so a
                // real setting survives the test.
                var saved = key.GetValue("ServerLocatorPort");
                try
                {
                    key.SetValue("ServerLocatorPort", 7001);
                    // A new WinRegistryHelper is injected before each read, so each read goes
                    // through a fresh helper. The helper is cleared again in the finally block.
                    ClientNetworkHelper.InjectWinRegistryHelper(new WinRegistryHelper());
                    Assert.Equal(7001, ClientNetworkHelper.GetLocalServerLocatorPortNumber());

                    key.DeleteValue("ServerLocatorPort");
                    ClientNetworkHelper.InjectWinRegistryHelper(new WinRegistryHelper());
                    // With the value deleted, the port falls back to the default of 6962.
                    Assert.Equal(6962, ClientNetworkHelper.GetLocalServerLocatorPortNumber());
                }
                finally
                {
                    if (saved != null)
                        key.SetValue("ServerLocatorPort", saved);
                    ClientNetworkHelper.InjectWinRegistryHelper(null);
                }
            }
            if (created != null)
                Registry.CurrentUser.DeleteSubKeyTree(created);
        }

        [Fact]
        public void IsLocalLibrary_TakesBlankLocalNamesAndOwnAddressesOnly()
        {
            var ownAddress = Dns.GetHostAddresses(Dns.GetHostName()).First().ToString();

            // Names are matched regardless of case, as both "LOCALHOST" and the lower-cased
            // machine name count as local. An empty string, loopback and this host's own first
            // address are local too.
            Assert.All(new[] { "", "LOCALHOST", Environment.MachineName.ToLowerInvariant(), "127.0.0.1", ownAddress },
                server => Assert.True(ClientNetworkHelper.IsLocalLibrary(server)));
            Assert.All(new[] { "192.0.2.1", "otherserver" }, server => Assert.False(ClientNetworkHelper.IsLocalLibrary(server)));
        }

        [Fact]
        public void SharePaths_ComeFromTheLibraryServiceOfTheServerAsked()
        {
            var context = (IUIContext)new Context("localhost", 7001).GetTransparentProxy();

            Assert.Equal("Backup localhost:7001 local=True", ClientNetworkHelper.GetBackupSharePath(context));
            Assert.Equal("Import srv2:6000 local=False", ClientNetworkHelper.GetImportSharePath(context, "srv2", 6000));
            Assert.Equal("Restore 127.0.0.1:6000 local=True", ClientNetworkHelper.GetRestoreSharePath(context, "127.0.0.1", 6000));
            Assert.Equal("Migration srv2:6000 local=False", ClientNetworkHelper.GetMigrationSharePath(context, "srv2", 6000));
        }

        [Fact]
        public void BackupSharePath_WithoutALocatorPort_Throws()
        {
            // A context whose locator port is null gives the helper no port to build the backup
            // path from, and the call throws ArgumentException.
            var context = (IUIContext)new Context("srv", null).GetTransparentProxy();

            Assert.Throws<ArgumentException>(() => ClientNetworkHelper.GetBackupSharePath(context));
        }

        [Fact]
        public void Settings_SurviveTheTripThroughTextAsTheirOwnType()
        {
            var proxy = new NewCompanyFileSettingsHelperProxy();

            var text = proxy.SerializeToString(new Settings { CompanyName = "Clearwater Ltd", FinancialYear = 2027 });
            // IsType checks the exact type, so the text has to carry the concrete Settings type
            // and not just the interface.
            var settings = Assert.IsType<Settings>(proxy.DeserializeFromString(text));

            Assert.Equal("Clearwater Ltd", settings.CompanyName);
            Assert.Equal(2027, settings.FinancialYear);
        }

        [Serializable]
        public class Settings : INewCompanyFileSettings
        {
            public string CompanyName;
            public int FinancialYear;
        }

        /// <summary>
        /// Only Server is set, and only from the proxy's get_Connection answer.
        /// </summary>
        private class Connection : IUIConnection
        {
            public string Server { get; set; }
        }

        /// <summary>A library service of the caller that names the share it was asked for.</summary>
        private class LibraryService : ILibraryService
        {
            /// <summary>
            /// The server and port are stored as "server:port", which is the form every returned
            /// path echoes.
            /// </summary>
            private readonly string _server;

            public LibraryService(string server, int port) => _server = server + ":" + port;

            public string GetBackupSharePath(bool isLocal) => $"Backup {_server} local={isLocal}";
            public string GetImportSharePath(bool isLocal) => $"Import {_server} local={isLocal}";
            public string GetRestoreSharePath(bool isLocal) => $"Restore {_server} local={isLocal}";
            public string GetMigrationSharePath(bool isLocal) => $"Migration {_server} local={isLocal}";
        }

        /// <summary>An IUIContext handed in by the program, connected to a server.</summary>
        private class Context : RealProxy
        {
            private readonly string _server;
            private readonly int? _port;

            public Context(string server, int? port) : base(typeof(IUIContext))
            {
                _server = server;
                _port = port;
            }

            /// <summary>
            /// This answers by method name: the locator-port getter returns the nullable port, the
            /// Connection getter returns a Connection for the server, and CreateLibraryService
            /// builds a service from its string and int arguments. Any other member returns null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var result = call.MethodName == "get_CompanyFileServerLocatorPort" ? _port
                    : call.MethodName == "get_Connection" ? new Connection { Server = _server }
                    : call.MethodName == "CreateLibraryService" ? new LibraryService((string)call.Args[0], (int)call.Args[1])
                    : (object)null;
                // No out arguments are returned, only the result.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
