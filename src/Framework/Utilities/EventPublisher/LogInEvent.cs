namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{

    /// <summary>
    /// Carries only the username; Id is never assigned and stays zero.
    /// </summary>
    public class LogInEvent : ILogInEvent
    {
        public LogInEvent(string username)
        {
            // Stored as given, with no null or empty check.
            Username = username;
        }

        /// <summary>
        /// Gets the identifier of the event.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id
        {
            get; private set;
        }

        /// <summary>
        /// Gets the Username.
        /// </summary>
        public string Username { get; private set; }
    }
}
