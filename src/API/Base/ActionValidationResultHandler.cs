/*
 * Delegate that receives one IUIValidationResult and returns nothing.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void ActionValidationResultHandler(IUIValidationResult result);
}
