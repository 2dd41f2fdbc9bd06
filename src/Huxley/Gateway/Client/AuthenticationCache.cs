using System.Collections.Concurrent;

namespace VALNEVIK.Huxley.Gateway.Client
{
    /// <summary>
    /// Stand-in for the gateway client's cache of company-file (server) authentication, which the
    /// rest of the product fills per company file; clearing it makes later company-file calls
    /// authenticate again with the current token.
    /// </summary>
    public class AuthenticationCache
    {
        private readonly ConcurrentDictionary<string, object> _companyFileAuthentication =
            new ConcurrentDictionary<string, object>();

        public static AuthenticationCache Instance { get; } = new AuthenticationCache();

        public void ClearCompanyFileCache()
        {
            _companyFileAuthentication.Clear();
        }
    }
}
