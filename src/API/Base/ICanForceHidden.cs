/*
 * Exposes a settable ForceHidden flag for forcing a hidden state.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ICanForceHidden
    {
        bool ForceHidden { get; set; }
    }
}
