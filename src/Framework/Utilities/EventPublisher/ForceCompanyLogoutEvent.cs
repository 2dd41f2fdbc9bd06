namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// The force company logout event is used to notify the ARL session lifecycle services that a
    /// given company file has encountered an error that requires an immediate logout.
    /// </summary>
    /// <seealso cref="IForceCompanyLogoutEvent" />
    public class ForceCompanyLogoutEvent : IForceCompanyLogoutEvent
    {
        /// <summary>
        /// Gets the identifier of the event.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id
        {
            // Never assigned anywhere in this class, so Id always reads as zero for every
            // instance.
            get; private set;
        }

        /// <summary>
        /// Gets the Company file to open after the logout is performed.
        /// </summary>
        public string CompanyFileToOpen { get; private set; }

        /// <summary>
        /// Optional label of what raised the logout; null when the caller passes nothing.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Both arguments default to null, so a bare constructor call means no company file is
        /// reopened after the logout.
        /// </summary>
        public ForceCompanyLogoutEvent(string companyFileToOpen = null, string source = null)
        {
            CompanyFileToOpen = companyFileToOpen;
            Source = source;
        }
    }
}
