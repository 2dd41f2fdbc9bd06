/*
 * Builds an IUIAmount from a new decimal value.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIAmountProjector
    {
        IUIAmount GetProjectedAmount(decimal newValue);
    }
}
