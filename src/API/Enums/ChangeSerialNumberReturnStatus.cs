/*
 * Result of changing a serial number: None or GoOnline.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ChangeSerialNumberReturnStatus
    {
        None,
        GoOnline
    }
}
