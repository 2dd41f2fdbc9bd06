/*
 * Spells a decimal money amount in English words for reports, for example "One Thousand Two
 * Hundred and Thirty Four Dollars and 5 Cents". The whole-dollar part is cut into three-digit
 * groups from the right. Each group is spelled and given its scale word, and the text is built by
 * prepending, so the largest group comes first. Cents stay as digits, and "Negative" is prefixed
 * for amounts below zero.
 */
namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Representation of conversion of amount number to words for report purposes.
    /// </summary>
    public static class AmountsToWords
    {
        //Get a given currency value to the number as a string in words, then you can print the string.
        //Assumption: value could only go from -99999999999.99 to 99999999999.99 as a decimal number with 2 decimal places.

        /// <summary>
        /// Converts an explicit amount to its equivelant in words representation.
        /// </summary>
        /// <param name="amount">The amount to convert.</param>
        /// <returns>The text representation.</returns>
        public static string ConvertToWords(this decimal amount)
        {
            long l = 0;
            // Counts the three-digit groups already spelled and indexes BigNumbersCode; a long has
            // at most 19 digits, or seven groups, so it stays within the seven scale words.
            int counter = 0;
            string words = string.Empty;
            // The invariant pattern always gives at least one whole digit and two decimals, with a
            // leading minus for negatives, so -5.25 becomes "-5.25" and its whole part parses to
            // -5.
            string total = amount.ToString("###############################0.00", CultureInfo.InvariantCulture);

            try
            {
                string[] strs = new string[2];
                strs = total.Split('.');

                if (strs[0] != string.Empty)
                {
                    l = Convert.ToInt64(total.Split('.')[0]);
                }

                words = "";
                // From here total holds only the cents, with a leading zero dropped, so "05"
                // prints as "5" and "00" as "0".
                total = strs[1];

                if (total.StartsWith("0"))
                    total = total.Substring(1);

            }
            catch
            {
                // Any parse failure, such as a whole part too large for a long, returns an empty
                // string instead of throwing.
                return string.Empty;
            }

            string[] BigNumbersCode = { "", "Thousand", "Million", "Billion", "Trillion", "Quadrillion", "Quintillion" };
            string[] Digits = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
            string[] Tens = { "", "Ten", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

            bool isNegative = false;
            if (amount < 0)
            {
                isNegative = true;
                l = l * -1;
            }

            // Return message for zero value
            if (l == 0)
            {
                // An amount such as -0.50 parses to a whole part of 0 but is still negative,
                // giving "Negative No Dollars and 50 Cents".
                if (isNegative)
                    words = "Negative ";

                return words + "No Dollars and " + total + (total == "1" ? " Cent" : " Cents");
            }

            // Start from Units digit to get words going from the units to larger denominations

            string snum = l.ToString();
            int intWordsVal = 0;
            int intPrevThreeDigitsVal = 0;
            while (snum.Length > 0)
            {
                if (snum.Length > 0)
                {
                    // On reaching the thousands group, the units group is kept. For every higher
                    // scale word, a units group of 1 to 99 joins with "and", so 1,050 gives "One
                    // Thousand and Fifty".
                    if ((counter == 1) && (intWordsVal > 0))
                    {
                        intPrevThreeDigitsVal = intWordsVal;
                    }

                    intWordsVal = int.Parse(snum.Length < 3 ? snum : snum.Substring(snum.Length - 3, 3));

                    // These hold the last two digits, the hundreds digit, the tens digit and the
                    // ones digit; for 234 they are 34, 2, 3 and 4.
                    int ltemp = (intWordsVal % 100);
                    int htemp = (intWordsVal / 100);

                    int ttemp = (ltemp / 10);
                    int unit = (intWordsVal % 10);

                    if (counter > 0 && intWordsVal > 0)
                    {
                        if (intPrevThreeDigitsVal > 0 && intPrevThreeDigitsVal < 100)
                            words = BigNumbersCode[counter] + " and " + words;
                        else
                            words = BigNumbersCode[counter] + " " + words;
                    }

                    if (ltemp > 0)
                    {
                        if (ltemp < 20)
                            words = Digits[ltemp] + " " + words;
                        else
                        {
                            if (string.IsNullOrEmpty(Digits[unit]))
                            {
                                words = Tens[ttemp] + " " + words;
                            }
                            else
                            {
                                words = Tens[ttemp] + " " + Digits[unit] + " " + words;
                            }
                        }

                        // A one- or two-digit remainder is the leftmost group and never starts
                        // with zero, so the text ends here. "Dollar" is singular only below an
                        // absolute 2, so 1.50 gives "One Dollar and 50 Cents".
                        if (snum.Length < 3)
                        {
                            if (isNegative)
                                words = "Negative " + words;

                            if (Math.Abs(amount) < 2)
                                return words + "Dollar and " + total + (total == "1" ? " Cent" : " Cents");
                            else
                                return words + "Dollars and " + total + (total == "1" ? " Cent" : " Cents");
                        }
                    }

                    if (htemp > 0)
                    {
                        // 300 reads "Three Hundred", 305 "Three Hundred and Five".
                        if (ttemp + unit == 0)
                            words = Digits[htemp] + " Hundred " + words;
                        else
                            words = Digits[htemp] + " Hundred and " + words;
                    }

                    snum = (snum.Length - 3 > 0 ? snum.Substring(0, snum.Length - 3) : "");
                    counter++;
                }
            }


            if (isNegative)
                words = "Negative " + words;

            // Reached only when the leftmost group has three digits, so the amount is at least 100
            // and the plural always fits.
            return words + "Dollars and " + total + (total == "1" ? " Cent" : " Cents");
        }
    }
}
