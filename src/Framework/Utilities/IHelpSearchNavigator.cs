/*
 * Searches help and support notes using the details of a given exception.
 */
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface IHelpSearchNavigator
    {
        void SearchHelpAndSupportNotes(GeneralException generalException);
    }
}
