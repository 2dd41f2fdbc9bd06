namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// Used to publish that an event was recorded in the "Enter Receive Items" part of the UI.
    /// </summary>
    public class EnterReceiveItemsRecordedPublishEvent : AbstractEnterPurchasesPublishEvent
    {
        /// <summary>
        /// Shares the purchases base, so subscribers listening through the purchases interface also
        /// receive receive-items events.
        /// </summary>
        public EnterReceiveItemsRecordedPublishEvent(int id, int cardId) : base(id, cardId)
        {

        }
    }

    /// <summary>
    /// Used to publish that an event was deleted in the "Enter Receive Items" part of the UI.
    /// </summary>
    public class EnterReceiveItemsDeletedPublishEvent : AbstractEnterPurchasesPublishEvent
    {
        /// <summary>
        /// Published when a receive-items transaction is deleted.
        /// </summary>
        public EnterReceiveItemsDeletedPublishEvent(int id, int cardId) : base(id, cardId)
        {
        }
    }
}
