using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Handler for save warnings; it sets Proceed on the args to continue or cancel the save.
    /// </summary>
    public delegate void SaveWarningDelegate(IUIWarningConfirmationEventArgs wcea);

    public delegate void SecondarySaveHandler(SecondarySaveHandlerArgs secondarySaveArgs);

    public delegate void UIViewChangeNotificationDelegate(INotificationContext notificationContext);

    /// <summary>
    /// secondaryChange marks a change that follows from another change, as opposed to a direct one.
    /// </summary>
    public delegate void ValidationStatusChangedHandler(IUIValidationResult result, bool secondaryChange);
}
