/*
 * Kind of payment schedule entry: deposit is zero, instalment is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PaymentScheduleCreationType
    {
        Deposit,
        Instalment
    }
}
