/*
 * Location list filter: all locations is zero, ship and sell is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum LocationListType
    {
        AllLocation = 0,
        ShipAndSell = 1
    }
}
