/*
 * Declares payment-detail kinds: a member-less base with bank and card variants, the card variant
 * giving name, number and authorisation code, plus a street address shape.
 */
namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IPaymentDetails
    {
    }

    public interface IBankPaymentDetails : IPaymentDetails
    {
    }

    public interface ICardPaymentDetails : IPaymentDetails
    {
        string CardName { get; }
        string CardNumber { get; }
        string AuthorisationCode { get; }
    }

    public interface IStreetAddress
    {
        string Street { get; }
        string City { get; }
        string State { get; }
        string PostalCode { get; }
        string Country { get; }
    }
}
