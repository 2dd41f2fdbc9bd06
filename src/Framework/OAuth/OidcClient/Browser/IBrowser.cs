/*
 * Runs a browser flow asynchronously and returns a BrowserResult. One overload also takes a
 * TaskCompletionSource for the callback string, and both take an optional cancellation token.
 */
using System.Threading.Tasks;

namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient.Browser
{
    public interface IBrowser
    {
        Task<BrowserResult> InvokeAsync(BrowserOptions options, System.Threading.CancellationToken cancellationToken = default);
        Task<BrowserResult> InvokeAsync(BrowserOptions options, System.Threading.Tasks.TaskCompletionSource<string> callbackTcs, System.Threading.CancellationToken cancellationToken = default);
    }
}
