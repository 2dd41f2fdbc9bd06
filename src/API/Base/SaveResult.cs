/*
 * Save outcome whose HasBeenEdited and SaveSuccess flags both start true, so a new instance
 * reports an edited, successful save until a flag is cleared.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public class SaveResult
    {
        private bool _hasBeenEdited = true;

        public bool HasBeenEdited
        {
            get
            {
                return this._hasBeenEdited;
            }
            set
            {
                this._hasBeenEdited = value;
            }
        }
        private bool _saveSuccess = true;

        public bool SaveSuccess
        {
            get
            {
                return this._saveSuccess;
            }
            set
            {
                this._saveSuccess = value;
            }
        }
    }
}
