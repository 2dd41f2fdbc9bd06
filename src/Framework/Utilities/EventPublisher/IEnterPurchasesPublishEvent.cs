/*
 * Published event that carries a card identifier in addition to the base Id.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface IEnterPurchasesPublishEvent : IPublishEvent
    {
        int CardId { get; }
    }
}
