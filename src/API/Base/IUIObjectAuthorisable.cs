/*
 * Reports whether editing and deleting are authorised for this object.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIObjectAuthorisable
    {
        bool AuthorisedToEdit { get; }

        bool AuthorisedToDelete { get; }
    }
}
