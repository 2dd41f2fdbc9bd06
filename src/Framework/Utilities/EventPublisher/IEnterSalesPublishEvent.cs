/*
 * Published event with a card identifier alongside the Id inherited from the base event.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface IEnterSalesPublishEvent : IPublishEvent
    {
        int CardId { get; }
    }
}
