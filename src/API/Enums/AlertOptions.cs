/*
 * When an alert happens: never, on its due date, or some days in advance.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum AlertOptions
    {
        Never,
        Onitsduedate,
        Thisnumberofdaysinadvance
    }
}
