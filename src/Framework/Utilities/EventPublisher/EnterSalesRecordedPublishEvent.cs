namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// Base for sales recorded and deleted events; subscribers can listen for either through the
    /// shared interface.
    /// </summary>
    public abstract class AbstractEnterSalesPublishEvent
        : IEnterSalesPublishEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractEnterSalesPublishEvent"/> class.
        /// </summary>
        /// <param name="id">The Id of the transaction.</param>
        /// <param name="cardId">The card Id of the associated customer/supplier/employee etc.</param>
        protected AbstractEnterSalesPublishEvent(int id, int cardId)
        {
            // Assignment order has no effect; both values are fixed at construction and cannot
            // change afterwards.
            CardId = cardId;
            Id = id;
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int Id { get; private set; }

        /// <summary>
        /// Gets or sets the CardId.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int CardId { get; private set; }
    }

    /// <summary>
    /// Published when a sale is recorded; Id is the transaction and CardId its customer.
    /// </summary>
    public class EnterSalesRecordedPublishEvent : AbstractEnterSalesPublishEvent
    {
        public EnterSalesRecordedPublishEvent(int id, int cardId) : base(id, cardId)
        {

        }
    }

    /// <summary>
    /// Published when a sale is deleted; carries the same two values as the recorded event.
    /// </summary>
    public class EnterSalesDeletedPublishEvent : AbstractEnterSalesPublishEvent
    {
        public EnterSalesDeletedPublishEvent(int id, int cardId) : base(id, cardId)
        {
        }
    }
}
