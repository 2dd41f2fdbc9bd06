/*
 * Delegate reporting a sender and its new ValidationState.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void ValidationStatusChangedHandler(object sender, ValidationState newValidationState);

}
