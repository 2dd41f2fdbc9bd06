/*
 * Industry choices for account lists, zero to six, written as hex literals but holding plain
 * sequential values.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum IndustryAccountsListType
    {
        Manufacturing = 0x0,
        Service = 0x1,
        WholeSaleImportExport = 0x2,
        Retail = 0x3,
        ConstructionAndBuilding = 0x4,
        Agriculture = 0x5,
        NotForProfit = 0x6
    }
}
