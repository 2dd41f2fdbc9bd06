/*
 * Five email address slots, from Email1 at zero to Email5 at four.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum EmailAddressNames
    {
        Email1,
        Email2,
        Email3,
        Email4,
        Email5
    }
}
