/*
 * Carries the saved object to a secondary save, with ExecutedOk starting false until a handler
 * sets it.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public class SecondarySaveHandlerArgs
    {
        public SecondarySaveHandlerArgs(IUIObject savedObject)
        {
            SavedObject = savedObject;
            ExecutedOk = false;
        }

        public IUIObject SavedObject { get; private set; }

        public bool ExecutedOk { get; set; }
    }
}
