using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// Holds email subject and body data for ARL emails created from the Answers window and retrieves them.
    /// </summary>
    public class EmailDefaultEvent
    {

        /// <summary>
        /// The subject string for a new amended payment summary email created from the Answers screen.
        /// This property is private set.
        /// </summary>
        /// <value>
        /// The amended payment summary subject.
        /// </value>
        public string AmendedPaymentSummarySubject { get; private set; }


        /// <summary>
        /// The body string for a new amended payment summary email created from the Answers screen.
        /// This property is private set.
        /// </summary>
        /// <value>
        /// The amended payment summary body.
        /// </value>
        public string AmendedPaymentSummaryBody { get; private set; }


        /// <summary>
        /// The subject string for a new original payment summary email created from the Answers screen.
        /// This property is private set.
        /// </summary>
        /// <value>
        /// The original payment summary subject.
        /// </value>
        public string OriginalPaymentSummarySubject { get; private set; }

        /// <summary>
        /// The body string for a new original payment summary email created from the Answers screen.
        /// This property is private set.
        /// </summary>
        /// <value>
        /// The original payment summary body.
        /// </value>
        public string OriginalPaymentSummaryBody { get; private set; }

        /// <summary>
        /// Sets the subject and body string for new payment summary emails created from the Answers screen.
        /// </summary>
        /// <param name="originalBody">The original payment summary body string.</param>
        /// <param name="originalSubject">The original payment summary subject string.</param>
        /// <param name="amendedBody">The amended payment summary body string.</param>
        /// <param name="amendedSubject">The amended payment summary subject string.</param>
        public void SetPaymentSummaryEmailFields(string originalBody, string originalSubject, string amendedBody, string amendedSubject)
        {
            // No null checks are made, so any of the four values may be stored as null and callers
            // reading them must allow for that.
            this.AmendedPaymentSummarySubject = amendedSubject;
            this.AmendedPaymentSummaryBody = amendedBody;
            // The parameter order is body before subject, original before amended, which differs
            // from the order of assignment here; passing arguments positionally in subject-first
            // order would silently swap them.
            this.OriginalPaymentSummarySubject = originalSubject;
            this.OriginalPaymentSummaryBody = originalBody;
        }

    }
}
