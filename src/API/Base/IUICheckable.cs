/*
 * Exposes a checked state and a read-only flag.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUICheckable
    {
        bool Checked { get; set; }
        bool ReadOnly { get; set; }
    }
}
