/*
 * Tax code filter: all codes is zero, then spend money and receive money.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum TaxCodeSearchType
    {
        AllTaxCodes,
        SpendMoney,
        ReceiveMoney
    }
}
