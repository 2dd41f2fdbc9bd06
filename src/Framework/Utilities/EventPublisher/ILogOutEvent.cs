/*
 * Published event with a flag for revoking the web session and a source string.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface ILogOutEvent : IPublishEvent
    {
        bool RevokeWebSession { get; }
        string Source { get; }
    }
}
