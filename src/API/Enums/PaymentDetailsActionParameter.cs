/*
 * Payment details action: no specific action is zero, edit template is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PaymentDetailsActionParameter
    {
        NoSpecificAction,
        EditTemplate
    }
}
