namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// An abstract class to be inherited by all enter purchases publish events.
    /// </summary>
    public abstract class AbstractEnterPurchasesPublishEvent
        : IEnterPurchasesPublishEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractEnterPurchasesPublishEvent"/> class.
        /// </summary>
        /// <param name="id">The Id of the transaction.</param>
        /// <param name="cardId">The card Id of the associated customer/supplier/employee etc.</param>
        protected AbstractEnterPurchasesPublishEvent(int id, int cardId)
        {
            // Both values are fixed at construction; subclasses only choose which event type is
            // published.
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
    /// Used to publish that an event was recorded in the "Enter Purchases" part of the UI.
    /// </summary>
    public class EnterPurchasesRecordedPublishEvent : AbstractEnterPurchasesPublishEvent
    {
        /// <summary>
        /// Published when a purchase is recorded; Id is the transaction and CardId its supplier.
        /// </summary>
        public EnterPurchasesRecordedPublishEvent(int id, int cardId) : base(id, cardId)
        {

        }
    }

    /// <summary>
    /// Used to publish that an event was deleted in the "Enter Purchases" part of the UI.
    /// </summary>
    public class EnterPurchasesDeletedPublishEvent : AbstractEnterPurchasesPublishEvent
    {
        /// <summary>
        /// Published when a purchase is deleted, with the same Id and CardId meaning as the
        /// recorded event.
        /// </summary>
        public EnterPurchasesDeletedPublishEvent(int id, int cardId) : base(id, cardId)
        {
        }
    }
}
