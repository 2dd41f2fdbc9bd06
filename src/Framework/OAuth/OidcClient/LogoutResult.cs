namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    /// <summary>
    /// Represents a logout result from an OIDC client.
    /// </summary>
    public class LogoutResult : Result
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogoutResult"/> class.
        /// </summary>
        public LogoutResult() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LogoutResult"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        public LogoutResult(string error)
        {
            // Only Error is set. Response stays null on this path.
            Error = error;
        }

        /// <summary>
        /// Gets or sets the raw response.
        /// </summary>
        /// <value>
        /// The raw response.
        /// </value>
        public string Response { get; set; }
    }
}
