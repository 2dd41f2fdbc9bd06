/*
 * Implements IPublishEvent with a single integer Id that has a private setter.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public class AuthorisePaymentPublishEvent : IPublishEvent
    {
        public int Id { get; private set; }
    }
}
