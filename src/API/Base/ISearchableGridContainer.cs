/*
 * Applies a filter text to a grid container.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ISearchableGridContainer
    {
        void ApplyFilterText(string text);
    }
}
