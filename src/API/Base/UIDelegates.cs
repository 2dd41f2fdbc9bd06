/*
 * Callback signatures for save-warning confirmation, secondary save handling and view change
 * notifications; each takes a single argument object.
 */
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void SaveWarningDelegate(IUIWarningConfirmationEventArgs wcea);

    public delegate void SecondarySaveHandler(SecondarySaveHandlerArgs secondarySaveArgs);

    public delegate void UIViewChangeNotificationDelegate(INotificationContext notificationContext);

}
