/*
 * Tests SystemBrowser through RecordingBrowser, which records the launch URL instead of opening a
 * browser. The first test checks what InvokeAsync adds to the authorize URL: resources, the stored
 * login hint, and a state that wraps the original state with this process's id. It also checks
 * that the callback's state is unwrapped again. The second test checks cancellation while waiting
 * for the callback.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using VALNEVIK.Huxley.UI.Framework.OAuth;
using VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    public class SystemBrowserTests
    {
        [Fact]
        public async Task InvokeAsync_SendsResourcesHintAndProcessIdInState_AndHandsBackTheOriginalState()
        {
            using (new TempAppData())
            {
                SsoLoginHintStorage.SetLastLoginEmail("alice@example.com");
                var browser = new RecordingBrowser(new[] { "api://ledger", "api://payroll" });
                var callback = new TaskCompletionSource<string>();

                // LaunchedUrl is read before awaiting, which relies on the launch happening before
                // InvokeAsync first yields.
                var task = browser.InvokeAsync(new BrowserOptions("http://127.0.0.1/authorize?client_id=c1&state=abc", "http://127.0.0.1/cb"), callback);
                var sent = HttpUtility.ParseQueryString(new Uri(browser.LaunchedUrl).Query);
                callback.SetResult("http://127.0.0.1/cb?code=k1&state=" + Uri.EscapeDataString(sent["state"]));
                var result = await task;

                // The resources are joined with a single space.
                Assert.Equal("api://ledger api://payroll", sent["resource"]);
                Assert.Equal("alice@example.com", sent["login_hint"]);
                // The sent state is base64 of JSON holding the original state "abc" and the
                // process id.
                Assert.Equal("{\"original\":\"abc\",\"pid\":" + Process.GetCurrentProcess().Id + "}",
                    Encoding.UTF8.GetString(Convert.FromBase64String(sent["state"])));
                Assert.Equal(BrowserResultType.Success, result.ResultType);
                Assert.Equal("abc", HttpUtility.ParseQueryString(new Uri(result.Response).Query)["state"]);
                Assert.Equal("k1", HttpUtility.ParseQueryString(new Uri(result.Response).Query)["code"]);
            }
        }

        [Fact]
        public async Task InvokeAsync_CancelledWhileWaiting_IsUserCancel()
        {
            var browser = new RecordingBrowser(null);
            var cancel = new CancellationTokenSource();

            var task = browser.InvokeAsync(new BrowserOptions("http://127.0.0.1/authorize?state=abc", "http://127.0.0.1/cb"),
                new TaskCompletionSource<string>(), cancel.Token);
            // The callback is never completed; cancelling ends the wait with a UserCancel result
            // rather than an exception.
            cancel.Cancel();

            var result = await task;

            Assert.Equal(BrowserResultType.UserCancel, result.ResultType);
            Assert.Equal("Login was cancelled", result.Error);
        }
    }

    /// <summary>
    /// The system browser with the launch recorded instead of opening a browser; OnLaunch plays the
    /// provider and the callback forwarder.
    /// </summary>
    internal class RecordingBrowser : SystemBrowser
    {
        public RecordingBrowser(string[] resources) : base(resources)
        {
        }

        public string LaunchedUrl { get; private set; }

        public Action<string> OnLaunch { get; set; }

        protected override void LaunchBrowser(string url)
        {
            LaunchedUrl = url;
            // With no OnLaunch, nothing completes the callback.
            OnLaunch?.Invoke(url);
        }
    }
}
