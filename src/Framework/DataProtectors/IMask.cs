/*
 * Masks a message string and returns the masked text.
 */
namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public interface IMask
    {
        string Mask(string message);
    }
}
