/*
 * Results of combining cards, naming which defaults differ; Successful comes last with value
 * seven, not zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CombineCardsError
    {
        DefaultAccountDifferent,
        DefaultAccountTaxIDDifferent,
        DefaultAccountTaxCodeDifferent,
        TaxIDDifferent,
        DefaultTaxCodeDifferent,
        DefaultTaxCodeTaxIDDifferent,
        DefaultTaxCodeTaxIDAccountDifferent,
        Successful
    }
}
