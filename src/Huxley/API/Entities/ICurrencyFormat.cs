/*
 * Describes how currency amounts are shown: digits after the decimal point, an optional group
 * size, the symbol's position and the style of negative numbers.
 */
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CurrencyPositionOfSymbol
    {
        Before,
        After
    }

    public enum CurrencyNegativeNumberFormat
    {
        /// <summary>
        /// This is the first member, so it is the enum's default; the other members place the minus
        /// sign next to the symbol or next to the number.
        /// </summary>
        BracketedNegativeNumber,
        NegativeNumimmediatelybeforeSymbol,
        NegativeNumimmediatelybeforeNumber,
        NegativeNumimmediatelyafterSymbol,
        NegativeNumimmediatelyafterNumber
    }

    public interface ICurrencyFormat
    {
        int NumberOfDigitsAfterDecimal { get; }
        int? NumberOfDigitsInGroup { get; }
        CurrencyPositionOfSymbol PositionOfCurrencySymbol { get; }
        CurrencyNegativeNumberFormat NegativeNumberFormat { get; }
    }
}
