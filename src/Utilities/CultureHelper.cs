/*
 * Builds a CultureInfo for displaying an IUIAmount. GetCultureInfo clones the current culture and
 * overwrites its currency decimal digits, group size and positive and negative patterns from the
 * amount's LocalCurrencyFormat. GetNegativePattern turns the symbol position and negative style
 * into a .NET pattern number. With no amount or no format, the unchanged clone is returned.
 */
using System.Globalization;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class CultureHelper
    {
       /// <summary>
        /// Gets the culture info.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public static CultureInfo GetCultureInfo(IUIAmount amount)
        {
            // The clone is a separate, writable copy, so the changes below never alter the
            // thread's shared culture.
            var cultureInfo = CultureInfo.CurrentCulture.Clone() as CultureInfo;

            if (cultureInfo == null)
            {
                return null;
            }

            if (amount == null)
            {
                return cultureInfo;
            }

            var localCurrencyFormat = amount.LocalCurrencyFormat;
            if (localCurrencyFormat == null)
            {
                return cultureInfo;
            }

            cultureInfo.NumberFormat.CurrencyDecimalDigits = localCurrencyFormat.NumberOfDigitsAfterDecimal;

            if (localCurrencyFormat.NumberOfDigitsInGroup != null)
            {
                // A one-element array repeats that size for every group, so a size of 4 formats
                // 1234567 as 123,4567.
                var currencyGroupSizes = new[] { (int)localCurrencyFormat.NumberOfDigitsInGroup.Value };
                cultureInfo.NumberFormat.CurrencyGroupSizes = currencyGroupSizes;
            }

            cultureInfo.NumberFormat.CurrencyNegativePattern = GetNegativePattern(localCurrencyFormat.PositionOfCurrencySymbol, localCurrencyFormat.NegativeNumberFormat);
            // 0 puts the symbol straight before the number ($n) and 1 puts it straight after (n$),
            // with no space either way.
            cultureInfo.NumberFormat.CurrencyPositivePattern = (localCurrencyFormat.PositionOfCurrencySymbol == CurrencyPositionOfSymbol.Before) ? 0 : 1;

            return cultureInfo;
        }

        /// <summary>
        /// Returns a NumberFormatInfo.CurrencyNegativePattern code. The codes used here are 1
        /// "-$n", 2 "$-n", 3 "$n-", 4 "(n$)", 5 "-n$", 6 "n-$" and 7 "n$-". Any combination not
        /// listed keeps 0, the pattern "($n)", for example BracketedNegativeNumber with the symbol
        /// before.
        /// </summary>
        private static int GetNegativePattern(CurrencyPositionOfSymbol positionOfSymbol, CurrencyNegativeNumberFormat negativeNumberFormat)
        {
            //http://msdn.microsoft.com/en-us/library/system.globalization.numberformatinfo.currencynegativepattern(v=vs.110).aspx
            int format = 0;

            if (positionOfSymbol == CurrencyPositionOfSymbol.Before)
            {
                switch (negativeNumberFormat)
                {
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelybeforeSymbol:
                        format = 1;
                        break;
                    // With the symbol first, a sign just before the number and one just after the
                    // symbol land in the same place, so both give 2, "$-n". Likewise, with the
                    // symbol last, a sign just before the symbol and one just after the number
                    // both give 6.
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelybeforeNumber:
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelyafterSymbol:
                        format = 2;
                        break;
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelyafterNumber:
                        format = 3;
                        break;
                }
            }
            else
            {
                switch (negativeNumberFormat)
                {
                    case CurrencyNegativeNumberFormat.BracketedNegativeNumber:
                        format = 4;
                        break;
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelybeforeSymbol:
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelyafterNumber:
                        format = 6;
                        break;
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelybeforeNumber:
                        format = 5;
                        break;
                    case CurrencyNegativeNumberFormat.NegativeNumimmediatelyafterSymbol:
                        format = 7;
                        break;
                }
            }

            return format;
        }
    }
}
