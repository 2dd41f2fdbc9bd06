/*
 * Exposes the object's current ValidationState, read-only.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIObjectValidationState
    {
        ValidationState CurrentValidationState { get; }
    }
}
