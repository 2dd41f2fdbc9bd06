/*
 * Published event that carries a username in addition to the base Id.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface ILogInEvent : IPublishEvent
    {
        string Username { get; }
    }
}
