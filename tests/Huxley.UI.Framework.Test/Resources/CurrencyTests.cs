/*
 * Checks currency formatting and conversion of amounts to words. Small private classes implement
 * the currency-format and amount interfaces, so each test sets exactly the format it needs.
 * InCulture sets the thread culture for a single call and then restores it, so each expectation is
 * fixed to a named culture rather than the machine's.
 */
using System;
using System.Globalization;
using System.Threading;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Resources
{
    public class CurrencyTests
    {
        private class CurrencyFormat : ICurrencyFormat
        {
            public int NumberOfDigitsAfterDecimal { get; set; }
            public int? NumberOfDigitsInGroup { get; set; }
            public CurrencyPositionOfSymbol PositionOfCurrencySymbol { get; set; }
            public CurrencyNegativeNumberFormat NegativeNumberFormat { get; set; }
        }

        /// <summary>
        /// A local-currency-only amount: the foreign members are null or false, and the local value
        /// is the plain value.
        /// </summary>
        private class Amount : IUIAmount
        {
            public ICurrencyFormat LocalCurrencyFormat { get; set; }
            public IUICurrency ForeignCurrency => null;
            public decimal? CurrencyExchangeRate => null;
            public decimal Value { get; set; }
            public decimal ValueInLocalCurrency => Value;
            public decimal? ValueInForeignCurrency => null;
            public bool IsValueForeign => false;
            public string ToString(string format, IFormatProvider formatProvider) => Value.ToString(format, formatProvider);
            public int CompareTo(object obj) => Value.CompareTo(((IUIAmount)obj).Value);
        }

        /// <summary>
        /// The culture is restored in finally, so a failing action cannot leave a changed culture
        /// on the thread for later tests.
        /// </summary>
        private static T InCulture<T>(string name, Func<T> action)
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                return action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void CurrencyFormatter_FormatsWithTheAmountsCurrencyFormat()
        {
            // Zero decimals round -1234567.5 to 1234568, and groups of two from the right give
            // 1,23,45,68. The symbol follows the number and the minus sits directly before it,
            // which gives -1,23,45,68$.
            var after = new Amount { Value = -1234567.5m, LocalCurrencyFormat = new CurrencyFormat { NumberOfDigitsAfterDecimal = 0, NumberOfDigitsInGroup = 2, PositionOfCurrencySymbol = CurrencyPositionOfSymbol.After, NegativeNumberFormat = CurrencyNegativeNumberFormat.NegativeNumimmediatelybeforeNumber } };
            // Two decimals give 1,234.50. With the group size left null, the expected text groups
            // in threes, and the bracketed negative format puts the symbol inside the brackets.
            var before = new Amount { Value = -1234.5m, LocalCurrencyFormat = new CurrencyFormat { NumberOfDigitsAfterDecimal = 2, PositionOfCurrencySymbol = CurrencyPositionOfSymbol.Before, NegativeNumberFormat = CurrencyNegativeNumberFormat.BracketedNegativeNumber } };

            Assert.Equal("-1,23,45,68$", InCulture("en-AU", () => string.Format(new CurrencyFormatter(), "{0:C}", after)));
            Assert.Equal("($1,234.50)", InCulture("en-AU", () => string.Format(new CurrencyFormatter(), "{0:C}", before)));
        }

        [Theory]
        [InlineData("en-AU")]
        [InlineData("de-DE")]
        public void AmountsToWords_WritesDollarsAndCentsWhateverTheCulture(string culture)
        {
            // The same words are expected under both cultures, with cents written as digits.
            Assert.Equal("One Thousand Two Hundred and Thirty Four Dollars and 5 Cents", InCulture(culture, () => 1234.05m.ConvertToWords()));
        }
    }
}
