using System;
using System.Threading.Tasks;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient;
using Xunit;
using Xunit.Abstractions;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    public class ZzDebugTests
    {
        private readonly ITestOutputHelper _out;
        public ZzDebugTests(ITestOutputHelper o) { _out = o; }
        [Fact]
        public async Task Dbg()
        {
            using (var idp = new LoopbackIdentityProvider())
            {
                idp.TokenEndpoint = form => Tuple.Create(503, "unavailable");
                var c = new OidcClient(new OidcClientOptions { Authority = idp.Authority, ClientId = "x" });
                var r = await c.RefreshTokenAsync("rt");
                var h = new System.Net.Http.HttpClient();
                var m = await h.PostAsync(idp.Authority + "/token", new System.Net.Http.StringContent("a=b"));
                Assert.True(false, $"Error=[{r.Error ?? "<null>"}] IsError={r.IsError} AT={r.AccessToken ?? "<null>"} n={idp.TokenRequests.Count} reason=[{m.ReasonPhrase ?? "<null>"}] status={m.StatusCode}");
            }
        }
    }
}
