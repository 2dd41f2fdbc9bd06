/*
 * Like AddressNames but with MyCompany first, which moves Address1 to value one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum AddressNamesPurchase
    {
        MyCompany,
        Address1,
        Address2,
        Address3,
        Address4,
        Address5,
        AnotherCard
    }
}
