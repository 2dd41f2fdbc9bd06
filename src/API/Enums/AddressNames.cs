/*
 * One of five address slots or another card, numbered from zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum AddressNames
    {
        Address1,
        Address2,
        Address3,
        Address4,
        Address5,
        AnotherCard
    }
}
