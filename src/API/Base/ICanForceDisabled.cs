/*
 * Exposes a settable ForceDisabled flag for forcing a disabled state.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ICanForceDisabled
    {
        bool ForceDisabled { get; set; }
    }
}
