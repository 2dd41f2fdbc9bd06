/*
 * Base contract extended by each event interface in this namespace, giving every such event an
 * integer Id.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface IPublishEvent
    {
        int Id { get; }
    }
}
