/*
 * Passes a show-inactive flag to a grid container.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IShowInactiveGridContainer
    {
        void ApplyShowInactive(bool showInactive);
    }
}
