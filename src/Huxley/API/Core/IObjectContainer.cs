namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// A business object that holds a screen's whole content.
    /// </summary>
    public interface IObjectContainer
    {
    }

    public interface INotificationContext
    {
    }

    public class NotificationArgs
    {
    }
}
