namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{

    /// <summary>
    /// Id is never assigned here, so it is always zero.
    /// </summary>
    public class LogOutEvent : ILogOutEvent
    {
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
        /// Gets a value indicating whether the user's IAM web session should be revoked.
        /// </summary>
        public bool RevokeWebSession { get; private set; }

        public string Source { get; private set; }

        /// <summary>
        /// With no arguments the web session is kept and the source is null.
        /// </summary>
        public LogOutEvent(bool revokeWebSession = false, string source = null)
        {
            RevokeWebSession = revokeWebSession;
            Source = source;
        }
    }
}
