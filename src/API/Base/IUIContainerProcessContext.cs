/*
 * Extends the container context with processing: ProcessContainerObject returns a SaveResult.
 * Three events give subscribers validation messages, a chance to set container contents, and a
 * success notification.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void ProcessValidationMessageDelegate(IUIProcessValidationMessageArgs args);

    public delegate void SetContainerContentsDelgate(IUISetContainerContextsArgs args);

    public delegate void ProcessContainerSuccessDelegate(NotificationArgs args);

    public interface IUIContainerProcessContext : IUIContainerContext
    {
        SaveResult ProcessContainerObject();
        event ProcessValidationMessageDelegate ProcessValidationMessages;
        event SetContainerContentsDelgate SetContainerContents;
        event ProcessContainerSuccessDelegate ProcessContainerSuccess;
    }

    /// <summary>
    /// Joins the processing contract with the typed container getter and adds no members of its
    /// own.
    /// </summary>
    public interface IUIContainerProcessContext<out TContainerType> : IUIContainerProcessContext, IUIContainerContext<TContainerType>
        where TContainerType : class, IObjectContainer
    {
    }
}
