/*
 * Answers whether focus can go to the given grid column field name.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ICanFocus
    {
        bool CanFocus(string gridColumnFieldName);
    }
}
