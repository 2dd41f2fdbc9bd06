/*
 * Visual states of a command centre button, with NotSet first at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CommandCentreButtonState
    {
        NotSet,
        Normal,
        Rollover,
        Selected,
        Disabled
    }
}
