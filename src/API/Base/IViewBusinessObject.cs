/*
 * A view combining object and container views that can receive action validation results, run a
 * secondary save for a saved object, and reset controller data records.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IViewBusinessObject : IViewObjects, IViewContainer
    {
        void InvokeOnActionValidationResult(IUIValidationResult result);
        bool InvokeSecondarySave(IUIObject savedObject);
        void ResetChildrenControllersDataRecord();
        void ResetControllerDataRecord(IControllerBusinessObject businessObjectController);
    }
}
