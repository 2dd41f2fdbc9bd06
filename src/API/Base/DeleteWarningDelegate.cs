/*
 * Delegate that receives one IUIWarningConfirmationEventArgs and returns nothing.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void DeleteWarningDelegate(IUIWarningConfirmationEventArgs wcea);

}
