/*
 * Choices for an active pay run: save, close without saving, or cancel.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ActivePayRunState
    {
        Save,
        CloseWithoutSaving,
        Cancel
    }
}
