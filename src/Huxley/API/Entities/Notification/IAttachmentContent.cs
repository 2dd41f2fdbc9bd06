/*
 * Declares an email resource type and an attachment that exposes its content location.
 */
namespace VALNEVIK.Huxley.API.Entities.Notification
{
    public enum EmailResourceType
    {
        None
    }

    public interface IAttachmentContent
    {
        string ContentLocation { get; }
    }
}
