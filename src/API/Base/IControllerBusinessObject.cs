/*
 * Extends IControllerObjects with a single data record: loading or injecting it, validating,
 * saving, deleting and change tracking. It also raises events for validation state, action
 * results, delete and save warnings, and secondary saves.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IControllerBusinessObject: IControllerObjects
    {
        IUIObject GetDataRecord();

        bool IsDataRecordLoaded { get; }

        void InvokeInjectDataRecord(IUIObject dataRecord);

        event DeleteWarningDelegate OnDeleteWarningsNotification;

        event ValidationStatusChangedHandler ValidationStatusChanged;

        event ActionValidationResultHandler ActionValidationResult;

        event SaveWarningDelegate OnSaveWarningsHandler;

        event SecondarySaveHandler OnInvokeSecondarySave;

        SaveResult SaveChanges(IEnumerable<IUIObject> entityToSave);

        void SecondarySave(IUIObject savedObject);

        /// <summary>
        /// Validates only the named properties of the given entity, while ValidateDataRecord checks
        /// the loaded record.
        /// </summary>
        ValidationState Validate(IUIValidatable entity, IEnumerable<string> propertyNames);

        ValidationState ValidateDataRecord();

        void DeleteItem(IUIObject entityToDelete);

        bool TrackedPropertiesHaveChanged { get; }

    }
}
