/*
 * What a transaction search runs by, numbered one to eight, so zero matches no member.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum FindTransactionsType
    {
        Account = 0x1,
        Card = 0x2,
        Item = 0x3,
        Invoice = 0x4,
        Bill = 0x5,
        Category = 0x6,
        Job = 0x7,
        PayrollCategory = 0x8
    }
}
