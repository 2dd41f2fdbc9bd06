using System.Threading;
using System.Threading.Tasks;

namespace VALNEVIK.Huxley.Utilities.OAuth
{
    /// <summary>
    /// Signs the user in to the identity provider and hands out access tokens.
    /// </summary>
    public interface IIdamClient
    {
        bool IsMfaSmsEnabled { get; set; }

        ITokenInfo GetTokenInfo();

        string Login(bool isInteractive = false, string loginHint = null);

        Task<string> LoginAsync(bool isInteractive = false, string loginHint = null,
            CancellationToken cancellationToken = default);

        void Logout(bool revokeWebSession = false, string source = null);

        void EndSession();

        void CancelPendingLogin();

        void ClearUserTokensExcept(string userId);
    }
}
